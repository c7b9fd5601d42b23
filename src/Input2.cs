using UnityEngine;

/// <summary>
/// The pointer that Picker shapes and paints with: the mouse, which on the device is the first
/// touch.
/// </summary>
public static class Input2 {

	public static Vector3 mousePosition {
		get { return Input.mousePosition; }
	}

	public static bool GetMouseButton (int button) {
		return Input.GetMouseButton(button);
	}

	public static bool GetMouseButtonDown (int button) {
		return Input.GetMouseButtonDown(button);
	}

	public static bool GetMouseButtonUp (int button) {
		return Input.GetMouseButtonUp(button);
	}
}

using UnityEngine;

/// <summary>
/// Objects the scene's scripts share: the camera the GUI buttons and sliders are raycast through.
/// </summary>
public class Commons : MonoBehaviour {

	public static Commons instance;

	public Camera GUICamera;

	void Awake () {
		instance = this;
	}
}

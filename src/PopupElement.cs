using UnityEngine;

/// <summary>
/// A print shop menu element that grows in on the menu's Show message and shrinks away on Hide,
/// along the menu's ButtonEasing curve; Move puts it elsewhere, meant for while it is hidden.
/// </summary>
public class PopupElement : MonoBehaviour {

	Vector3 org_scale;
	float timer;
	bool shown;

	void Awake () {
		org_scale = transform.localScale;
	}

	void Show () {
		shown = true;
	}

	void Hide () {
		shown = false;
	}

	public void Move (Vector3 pos) {
		transform.position = pos;
	}

	void Update () {
		// The scale is written only while the element grows or shrinks (a quarter second), so a
		// PushButton on the same object can press it at other times.
		float t = Mathf.Clamp01(timer + (shown ? 4f : -4f) * Time.deltaTime);
		if (t == timer) return;
		timer = t;
		AnimationCurve easing = PrintShopMenuWEB.instance ? PrintShopMenuWEB.instance.ButtonEasing : PrintShopMenu.instance.ButtonEasing;
		transform.localScale = org_scale * easing.Evaluate(timer);
	}
}

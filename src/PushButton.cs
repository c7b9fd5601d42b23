/*
 * Turns a collider into a press-and-release button that scales with an easing curve and reports
 * its eButtonID to PrintShopMenu.
 */
using UnityEngine;

public class PushButton : MonoBehaviour {

	public eButtonID ButtonID;

	private RaycastHit hit = new RaycastHit();

	Vector3 org_scale;

	float timer;

	bool pushed;

	/// <summary>
	/// A frame countdown: holding over the collider resets it to 6, so a few missed raycast frames
	/// don't count as a release.
	/// </summary>
	int is_pushed;

	void Awake () {
		org_scale = transform.localScale;
	}

	// Update is called once per frame
	void Update () {

		// sprawdz wcisniecie myszy nad przyciskiem
		if (Input.GetMouseButton(0) && collider.Raycast( PrintShopMenu.instance.GUICamera.ScreenPointToRay(Input.mousePosition), out hit, 100f) ) {
			is_pushed = 6;
		} else if (is_pushed > 0) {
			is_pushed--;
		}

		if ( is_pushed > 0 ) {
			// przesuwaj zeby wcisnac
			timer += Time.deltaTime * 6.5f;
			timer = Mathf.Clamp01(timer);

			// At 6.5 per second the timer passes 0.9 after about 0.14 s, so shorter taps never
			// fire.
			if (timer > 0.9f) {
				pushed = true;
			}

			transform.localScale = org_scale * PrintShopMenu.instance.PushButtonEasing.Evaluate(timer);
		} else if (timer > 0) {

			// jezeli wlosnieto przycisk, to wywolaj event
			timer -= Time.deltaTime * 6.5f;
			timer = Mathf.Clamp01(timer);

			// Fires only once the button has sprung fully back to timer 0 after a long enough
			// press.
			if (timer <= 0 && pushed) {
				Push();
			}

			transform.localScale = org_scale * PrintShopMenu.instance.PushButtonEasing.Evaluate(timer);
		}
	}

	void Push () {
		pushed = false;
		PrintShopMenu.instance.OnButtonPushed(ButtonID);
	}
}

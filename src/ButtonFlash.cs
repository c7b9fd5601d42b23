/*
 * Fades a FlashIcon's material alpha to show press state: 0.4 while the pointer, pressed on the
 * collider, is still over it, 0.2 when mouse_over is set, and otherwise 0. The target is scaled by
 * GameMenu.Fade when a GameMenu exists.
 */
using UnityEngine;

public class ButtonFlash : MonoBehaviour {
	Color org_color;
	Color color;
	public GameObject FlashIcon;
	float alpha = 0;
	float target_alpha = 0;
	bool in_focus;
	bool pushed;
	bool mouse_over;
	RaycastHit hit = new RaycastHit();
	
	public bool MuteClick;

	Vector3 prev_pos;
	
	
	
	// Use this for initialization
	void Start () {
		if(FlashIcon) {
			org_color = FlashIcon.renderer.material.GetColor("_Color");
			color = org_color;
		}
	}
	
	void setColor(Color c) {
		color = c;
	}
	
	void restoreColor() {
		color = org_color;
	}
	
	/// <summary>
	/// Zeroing both alphas means a re-enabled button starts unlit instead of fading out an old
	/// flash.
	/// </summary>
	void OnDisable() {
		if(FlashIcon) {
			target_alpha = 0;
			alpha = 0;
			Color q = color; q.a = 0;
			FlashIcon.renderer.material.SetColor("_Color",q);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(collider != null) {
			if(Input.GetMouseButtonDown(0) && collider.Raycast (Commons.instance.GUICamera.ScreenPointToRay(Input.mousePosition),out hit,Mathf.Infinity)) {
				in_focus = true;
				pushed = true;
			} 
			if(Input.GetMouseButtonUp(0) && in_focus) {
				in_focus = false;
				pushed = false;
			}
			if(in_focus && Input.GetMouseButton(0)) {
				if(collider.Raycast (Commons.instance.GUICamera.ScreenPointToRay(Input.mousePosition),out hit,Mathf.Infinity)) {
					pushed = true;
				} else {
					pushed = false;
				}
				
			}
		}
		
		if(pushed) {
			target_alpha = 0.4f;
		} else if(mouse_over) { 
			target_alpha = 0.2f;
		} else {
			target_alpha = 0;
		}
		
		if(FlashIcon) {
			float fa = 1;
			if(GameMenu.instance) {
				fa = GameMenu.instance.Fade;
			}
			if(Mathf.Abs(alpha-target_alpha*fa)> 0.01f) {
				// Eases 30% of the way per frame, e.g. from 0 toward 0.4: 0.12, 0.204, 0.263;
				// updates stop once alpha is within 0.01 of the faded target.
				alpha = Mathf.Lerp(alpha,target_alpha,0.3f);
				Color q = color; q.a = alpha*fa;
				FlashIcon.renderer.material.SetColor("_Color",q);
			}
		}
		
			prev_pos = Input.mousePosition;
			
	}
	/// <summary>
	/// Clearing after every Update means mouse_over holds only for the frame it is set in.
	/// </summary>
	void LateUpdate() {
		mouse_over = false;
	}
}

/*
 * Turns a collider into a clickable GUI button. A click counts only if both the press and the
 * release raycasts from the GUI camera hit the collider; ButtonID then goes to whichever of
 * GameMenu and GalleryMenu exist.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	
	public Buttons ButtonID;
	private bool in_focus;
	private bool pushed;
	
	RaycastHit hit = new RaycastHit();
	
	// Use this for initialization
	void Start () {
	
	}

	public void UpdateAspect() {
		IPadTransform t = (IPadTransform)GetComponent(typeof(IPadTransform));
		t.SwitchTo(Platform.PickedAspect);
	}

	public void TurnOff() {
		gameObject.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(collider != null) {
			if(Input.GetMouseButtonDown(0) && collider.Raycast (Commons.instance.GUICamera.ScreenPointToRay(Input.mousePosition),out hit,Mathf.Infinity)) {
				in_focus = true;
			} 
			// Releasing anywhere clears focus, so dragging off the button and letting go cancels
			// the click.
			if(Input.GetMouseButtonUp(0) && in_focus) {
				if(collider.Raycast (Commons.instance.GUICamera.ScreenPointToRay(Input.mousePosition),out hit,Mathf.Infinity)) {
					if(GameMenu.instance) 
						GameMenu.instance.HandleButton(ButtonID);
					if(GalleryMenu.instance)
						GalleryMenu.instance.HandleButton(ButtonID);
				}
				in_focus = false;
			}
		}
	}
}

/*
 * Lets the player drag a slider vertically. A press raycast through the second camera in
 * Camera.allCameras grabs it, and each held frame adds the change in hit-point y to the target.
 * The drawn offset eases toward that target by Czulosc per frame. On release, the target is
 * clamped between 0 and the length set by SetMaxLen.
 */
using UnityEngine;

public class EmailSlider : MonoBehaviour {

	public GameObject Slider;
	public float Czulosc;
	public float dz;
	private float selector_y;
	public float selector_y_target;
	private float orginal_y;
	private float maksymalna_dlugosc_maila;
	Vector3 selector_position;
	bool grabbed;
	Vector3 grab_point;
	Vector3 grab_start_point;
	
	// Use this for initialization
	void Start () {
		selector_position = Slider.transform.localPosition;
		orginal_y = Slider.transform.localPosition.y;
		grabbed = false;
		
	}

	// Update is called once per frame
	void Update () {
		// Czulosc is a lerp fraction: 0.2 closes a fifth of the remaining gap each frame.
		selector_y = Mathf.Lerp(selector_y, selector_y_target, Czulosc);
		
		selector_position.y = orginal_y+selector_y;
		Slider.transform.localPosition = selector_position;
		RaycastHit hit;
		
		if(Input.GetMouseButtonDown(0) && collider.Raycast (Camera.allCameras[1].ScreenPointToRay(Input.mousePosition),out hit,Mathf.Infinity)) {
			if(hit.collider.gameObject == base.gameObject) {
				grabbed = true;
				grab_point = hit.point;
				grab_start_point = hit.point;
			}
		}
		
		if(Input.GetMouseButtonUp(0)) {
			grabbed = false;
			if(selector_y_target < 0) selector_y_target = 0;
			if(selector_y_target > maksymalna_dlugosc_maila) selector_y_target = maksymalna_dlugosc_maila;
		}
			
		if(Input.GetMouseButton(0) && grabbed) {
			
			RaycastHit hit2;
			if(Input.GetMouseButton(0) && grabbed && collider.Raycast (Camera.allCameras[1].ScreenPointToRay(Input.mousePosition),out hit2,Mathf.Infinity)) {
				if(hit2.collider.gameObject == base.gameObject) {
					selector_y_target += hit2.point.y - grab_point.y;
					grab_point = hit2.point;		
				}
			}
		
		}
			
	}
	
	public void SetMaxLen(float max_len) {
		maksymalna_dlugosc_maila = max_len*1f;
	}
	
	
	
	/// <summary>
	/// Zeroing both values snaps the slider back at once instead of easing it.
	/// </summary>
	public void Rewind() {
		selector_y = 0;
		selector_y_target = 0;
	}

	void onWylot() {
		
	}
}

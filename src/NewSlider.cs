/*
 * Runs a vertically dragged list of items under SliderParent while activated. A press on this
 * object's collider starts a drag, held movement shifts slider_target by the cursor's world-space
 * change, and release snaps the target to the nearest item. Every frame the parent eases toward
 * the target and each item eases to its slot, with the selected one pushed sideways. Callers add
 * items with AppendItem and read the choice through GetSelectedItemID.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewSlider : MonoBehaviour {
	public float Delta;
	public Transform SliderParent;

	Vector3 slider_parent_org_position;
	RaycastHit hit = new RaycastHit();

	bool grabbed;

	Vector3 slider_target;


	Vector3 grab_point;

	float slider_velocity;

	int selected_item_id;
	bool activated;

	List<Transform> slider_items = new List<Transform>();


	void Start () {
		slider_parent_org_position = SliderParent.localPosition;
	}



	void Update () {

		if (activated == true) {
			if (Input.GetMouseButtonDown (0))
			if (this.GetComponent<Collider>().Raycast (Commons.instance.GUICamera.ScreenPointToRay (Input.mousePosition), out hit, 100.0f)) {
				grabbed = true;

				// Depth passed to ScreenToWorldPoint, so the press and drag points are converted
				// alike and their difference is a world distance.
				float camY = Mathf.Abs (Commons.instance.GUICamera.transform.position.z - SliderParent.position.y);
				Vector3 vec = Input.mousePosition; vec.z = camY;
				grab_point = (Commons.instance.GUICamera.ScreenToWorldPoint (vec));
			}

			if (Input.GetMouseButton (0))
			if (grabbed == true){
				// No item gets the sideways offset while dragging.
				selected_item_id = -1;

				float camY = Mathf.Abs (Commons.instance.GUICamera.transform.position.z - SliderParent.position.y);
				Vector3 vec = Input.mousePosition; vec.z = camY;
				Vector3 new_grab_point = (Commons.instance.GUICamera.ScreenToWorldPoint (vec));

				slider_velocity = new_grab_point.y - grab_point.y;
				slider_target += (Vector3.up * slider_velocity);

				grab_point = new_grab_point;

			}

			if ( Input.GetMouseButtonUp(0) ){
				grabbed = false;

				float calc_slider_target_id = slider_target.y / Delta;

				// With Delta 0.5 and slider_target.y at -1.2, -(-1.2/0.5) = 2.4 rounds to 2, is
				// clamped to the item range, and the target becomes -1.0, so item 2 sits at the
				// parent's origin.
				selected_item_id = Mathf.Clamp(Mathf.RoundToInt(-calc_slider_target_id), 0, slider_items.Count - 1) ;

				slider_target.y = -selected_item_id * Delta;

			}

			// Each frame the lerp covers a share of the remaining gap, so motion slows near the
			// target and stops inside 0.001.
			if (Vector3.Distance (slider_target, SliderParent.localPosition) > 0.001f) {
				SliderParent.localPosition = Vector3.Lerp(SliderParent.localPosition, slider_target, 10f * Time.deltaTime);
			}

			if (slider_items.Count > 0) {
				for (int i = 0; i != slider_items.Count; i++) {
					
					Vector3 calc_y = slider_items [i].localPosition;
					calc_y.y = (i) * Delta;


                    if(i == selected_item_id){
                        calc_y.x = 0.2f;
                    }else{
                        calc_y.x = 0f;
                    }

					slider_items [i].localPosition = Vector3.Lerp (slider_items [i].localPosition, calc_y, 11f * Time.deltaTime);
				}
			}
		}


	}


	public void AppendItem ( Transform new_item ) {
		slider_items.Add(new_item);
		new_item.parent = SliderParent;
		// Starting y of Delta*Count-1; Update then eases the item to i*Delta.
		new_item.localPosition = new Vector3(0, (Delta * slider_items.Count) - 1f, 0);
		new_item.localScale = Vector3.one;
	}


	public void RemoveSelectedItem () {
		RemoveAt(selected_item_id);
	}

	public void RemoveAt (int i) {
		if (i >= 0 && slider_items.Count>i) {
			Destroy(slider_items[i].gameObject);
			slider_items.RemoveAt(i);


			// Keeps the selection inside the shortened list and re-centres the target on it.
			selected_item_id = Mathf.Clamp(selected_item_id, 0, slider_items.Count-1);
			slider_target.y = -selected_item_id * Delta;
		}
	}

	public void Clean () {
		for (int i = 0; i != slider_items.Count; i++) {
			Destroy(slider_items[i].gameObject);
		}
		slider_items.Clear();
		selected_item_id = 0;
		SliderParent.localPosition = slider_parent_org_position;
		slider_target = Vector3.zero;
	}

	public bool isGrabbed () {
		return grabbed;
	}

	public void Activate ( bool flag ){
		activated = flag;
	}

	public int GetSelectedItemID () {
		return selected_item_id;
	}
}

/*
 * Turns horizontal mouse drags over layer-12 objects into the PotterWheel's Mnoznik, which falls
 * back to 1 on any frame without such a drag and is reset when the component is disabled.
 */
using UnityEngine;

public class WheelControl : MonoBehaviour {

	public PotterWheel Wheel;
	private float dx_target;
	private float dx;
	
	private float prev_x = 0;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnDisable()
	{
		dx = 0;
		dx_target = 0;
		Wheel.Mnoznik =1;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Wheel.Mnoznik = 1.0f;
		
		
		if(Input.GetMouseButton(0))
		{		
			// RaycastAll returns hits unordered, so the loop picks the nearest; a nearer layer-13
			// hit therefore blocks dragging.
			RaycastHit[] hits = Physics.RaycastAll (Camera.main.ScreenPointToRay (Input.mousePosition), Mathf.Infinity, (1<<12) | (1<<13));
			if(hits.Length>0)
			{				
				RaycastHit rh = new RaycastHit ();
				float dist = Mathf.Infinity;
				for(int i=0; i!=hits.Length; i++)
				{
					if(hits[i].distance<dist)
					{
						dist = hits[i].distance;
						rh = hits[i];
					}
				}			
				
				if(rh.transform.gameObject.layer == 12)
				{
					// This uses dx from the previous frame, scaled by -0.75.
					Wheel.Mnoznik = -dx*0.5f*1.5f;
					// A prev_x of 0 means no earlier sample, so the first touch adds no jump.
					if(prev_x >0 || prev_x <0)
					{
						dx_target += Camera.main.WorldToScreenPoint( rh.point).x - prev_x;
					}
					prev_x =  Camera.main.WorldToScreenPoint( rh.point).x;
				}
			}

		}
		
		if(Input.GetMouseButtonUp(0))
		{
			prev_x = 0;
			dx = 0;
			dx_target = 0;
		}
		
		// Example: with dx 0 and target 100, one frame gives dx 80 and target 20, and the next
		// gives dx 32 and target 4.
		dx = Mathf.Lerp(dx, dx_target, 0.8f);			
		dx_target = Mathf.Lerp(dx_target, 0, 0.8f);		
				 
	}
}

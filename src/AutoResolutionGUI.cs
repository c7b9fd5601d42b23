/*
 * Shifts this object horizontally so that its x distance from Root scales with screen width,
 * recomputed every frame from the position captured in Awake.
 */
using UnityEngine;

public class AutoResolutionGUI : MonoBehaviour {

	void Awake()
	{
		orginal_position = this.transform.position;
		orginal_scale = this.transform.localScale;
		
		
		if(Screen.width == 320) /// iphone4
		{
			StrechX = 0.9f;
		}		
		
		UpdatePos();
	}
	
	void Update () {
		UpdatePos();
		
	}
	public  Transform Root;
	private Vector3 orginal_position;
	private Vector3 orginal_scale;
	
	public float StrechX = 1f;
	public float StrechY = 1f;
	
	
	
	
		
	private  void  UpdatePos ( ){	
		Vector3 offset = (orginal_position - Root.position);
		// Ratio of screen width to 1024, e.g. 768 px wide gives 0.75, times the set stretch.
		float strech = StrechX * (float)Screen.width / 1024f;
		// Only x is scaled: at 512 px wide with StrechX 1, an object 2 units right of Root ends up
		// 1 unit right.
		offset.x *=  strech;
		
		this.transform.position = offset+Root.position;
		
		Vector3 scaled = 
			new Vector3(orginal_scale.x * strech , orginal_scale.y * strech, orginal_scale.z * strech);
		

	}

}

/*
 * Sizes an orthographic GUI camera for the screen's shape and physical size, then re-glues every
 * IconGlue child to that camera. UpdatePositions runs each frame only while UpdateMe is true.
 * Setting UpdateMe to true first calls ManualInit on all children, inactive ones included.
 */
using UnityEngine;


[ExecuteInEditMode]
public class IconGlueMaster : MonoBehaviour {
	public Camera GUICamera;
	public float LandscapeSize = 3.17f;
	public float PortraitSize = 3.17f;

	private bool _UpdateMe;
	private int updated_width;
	private int updated_height;
	



	public bool UpdateMe
	{
		get { return _UpdateMe; }
		set { _UpdateMe = value; if (value) {ManualInit ();} }
	}
	
	void Awake()
	{
		_UpdateMe = false;//child are updated automatically

		float screen_diameter = Mathf.Sqrt(Mathf.Pow(Screen.width, 2)+Mathf.Pow(Screen.height, 2))/Mathf.Max(11, Screen.dpi);
	}
	
	void Update()
	{
		if(_UpdateMe)
		{
			UpdatePositions ();
		}
	}
	
	public void UpdatePositions ()
	{
		// The diagonal in inches is the pixel diagonal divided by dpi, with dpi floored at 5 so a
		// reported dpi of 0 still gives a finite size; in the editor the dpi comes from the
		// ScreenDPI preference instead.
		float screen_diameter = Mathf.Sqrt(Mathf.Pow(Screen.width, 2)+Mathf.Pow(Screen.height, 2))/Mathf.Max(5, Screen.dpi);
		if(Application.isEditor)
		{
			screen_diameter = Mathf.Sqrt(Mathf.Pow(Screen.width, 2)+Mathf.Pow(Screen.height, 2))/Mathf.Max(5, PlayerPrefs.GetInt("ScreenDPI",0));
		}
	

		// The portrait shrink is 0.8 at 5 inches or less and 0 at 8 inches or more; a 6.5-inch
		// diagonal gives 0.4. Landscape always uses 0.
		float REDUCTION = Mathf.Lerp(0, 0.8f, 1-Mathf.InverseLerp(5, 8, screen_diameter));
		if(Screen.width > Screen.height)
		{
			REDUCTION = 0;
		}
		if (_UpdateMe) 
		{
			if(Screen.width > Screen.height)
			{
				GUICamera.orthographicSize = LandscapeSize - REDUCTION;
			}else GUICamera.orthographicSize = PortraitSize - REDUCTION;

			
			IconGlue[] 	glues 		= gameObject.GetComponentsInChildren<IconGlue>(true);
			
			for(int i=0; i!=glues.Length; i++)
			{
				glues[i].UpdateLepy(GUICamera);
			}
			updated_width 	= Screen.width;
			updated_height 	= Screen.height;
			
		}
	}

	void OnDrawGizmos()
	{
		if(GUICamera == null)
		{
			Gizmos.color = Color.red;
		}else Gizmos.color = Color.white;
		Gizmos.DrawWireCube(transform.position, new Vector3(10,10,0.1f));
	}
	
	void ManualInit ()
	{
		IconGlue[] 	glues 		= gameObject.GetComponentsInChildren<IconGlue>(true);
		for(int i=0; i!=glues.Length; i++)
		{
			glues[i].ManualInit();
		}
	}


}

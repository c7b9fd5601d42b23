/*
 * Moves an icon so its renderer bounds touch the chosen screen edges of GUICamera, then adds
 * Offset. Placement happens once, in Awake.
 */
using UnityEngine;

public class IconGlueX : MonoBehaviour {

	public Camera GUICamera;
	public eLepyVertical Vertical;
	public eLepyHorizontal Horizontal;
	public Vector3 Offset = Vector3.zero;
	public Renderer IconRenderer;
	public bool OutsideGlue = false;
	
	void Awake()
	{
		// Uses the renderer on this object when none is assigned.
		if(!IconRenderer)
		{
			IconRenderer = GetComponent<Renderer>();
		}
		UpdateLepy();
	}
	
	void Update()
	{
	}
	
	void UpdateLepy()
	{	

			float LeftSide = 0;
			float BottomSide = 0;
			// The right and top edges come from ScreenManager's size, which on Android may be the
			// display metrics rather than Screen.
			float RightSide = ScreenManager.Width;
			float TopSide = ScreenManager.Height;
			Vector3 NewPos = transform.position;
			

			if(Vertical == eLepyVertical.Gora)//gora
			{
				Vector3 iconScreenPos = GUICamera.WorldToScreenPoint(IconRenderer.bounds.max);
				Vector3 glueWorldPos = GUICamera.ScreenToWorldPoint(new Vector3(iconScreenPos.y, TopSide, iconScreenPos.z));
				NewPos.y += glueWorldPos.y - IconRenderer.bounds.max.y;
			}
			if(Vertical == eLepyVertical.Dol)//dol
			{
				Vector3 iconScreenPos = GUICamera.WorldToScreenPoint(IconRenderer.bounds.min);
				Vector3 glueWorldPos = GUICamera.ScreenToWorldPoint(new Vector3(iconScreenPos.y, BottomSide, iconScreenPos.z));
				NewPos.y += glueWorldPos.y - IconRenderer.bounds.min.y;
			}
			
			if(Horizontal == eLepyHorizontal.Prawo)//prawo
			{
				// Projects the bounds corner to screen space and builds a point on the screen edge
				// at the same depth. It maps that point back to world space and shifts by the
				// difference, so the right bound lands on the right edge. The other edges follow
				// the same pattern.
				Vector3 iconScreenPos = GUICamera.WorldToScreenPoint(IconRenderer.bounds.max);
				Vector3 glueWorldPos = GUICamera.ScreenToWorldPoint(new Vector3(RightSide, iconScreenPos.y, iconScreenPos.z));
				NewPos.x += glueWorldPos.x - IconRenderer.bounds.max.x;
			}
			if(Horizontal == eLepyHorizontal.Lewo)//lewo
			{
				Vector3 iconScreenPos = GUICamera.WorldToScreenPoint(IconRenderer.bounds.min);
				Vector3 glueWorldPos = GUICamera.ScreenToWorldPoint(new Vector3(LeftSide, iconScreenPos.y, iconScreenPos.z));
				NewPos.x += glueWorldPos.x - IconRenderer.bounds.min.x;
			}
			

			NewPos = NewPos + Offset;
			transform.position = NewPos;
		
	}
}

/*
 * Fades an overlay through its material colour, moving fade by fade_dir each frame from c_start to
 * c_end. FadeOut goes from black to clear in about 34 frames and then hides the renderer. FadeIn
 * goes from clear to black in about 6 frames and stays shown. Flash goes from white to black in
 * about 20 frames and then sends the gallery to the collection.
 */
using UnityEngine;

public class GalleryScreenFader : MonoBehaviour
{
	public enum eFadeState
	{
		none,
		FadeIn,
		FadeOut,
		Flash
	}
	
	eFadeState state;
	float fade;
	float fade_dir;
	
	Color c_start;
	Color c_end;
	
	void Start ()
	{
		state = eFadeState.none;
		renderer.enabled = false;
	}

	void Update ()
	{
		if(state != eFadeState.none)
		{
			Color current = Color.Lerp(c_start, c_end, fade);
			renderer.material.SetColor("_Color", current);
	
			fade += fade_dir;
			
			// Once fade passes 1 the state returns to none, and the colour keeps the last value
			// set.
			if(fade > 1.0f)
			{
				if(state == eFadeState.FadeOut)
				{
					renderer.enabled = false;
				}
				
				if(state == eFadeState.Flash)
				{
					DelayedGotoCollection();
				}
				
				state = eFadeState.none;		
			}
		}
	}
	
	void DelayedGotoCollection()
	{
		GalleryMenu.instance.GotoCollection();
	}
	
	public void FadeOut()
	{
		c_start =  Color.black;
		c_start.a = 1.0f;
		
		c_end =  Color.black;
		c_end.a = 0.0f;
		
		fade = 0;
		
	
		fade_dir = 0.03f;
	
		state = eFadeState.FadeOut;
		renderer.material.SetColor("_Color", c_start);
		renderer.enabled = true;
	}
	
	public void FadeIn()
	{
		c_start =  Color.black;
		c_start.a = 0.0f;
		
		c_end =  Color.black;
		c_end.a = 1.0f;
		
		fade = 0;
		
		
		fade_dir = 0.2f;
		
	
		state = eFadeState.FadeIn;
		renderer.material.SetColor("_Color", c_start);
		renderer.enabled = true;
	}
	
	public void Flash()
	{
		c_start =  Color.white;
		c_start.a = 1.0f;
		
		c_end =  Color.black;
		c_end.a = 1.0f;
		
		fade = 0;
		
		
		fade_dir = 0.05f;
		
	
		state = eFadeState.Flash;
		renderer.material.SetColor("_Color", c_start);
		renderer.enabled = true;
	}
}

/*
 * Moves the camera between two animated poses kept in one Animation component, and sets the main
 * camera's field of view from the screen shape. Awake registers the clips under the names "wlot"
 * and "wylot" and clamps both so they hold their last frame. It then leaves the camera at the end
 * of "wylot" with the state still None. Wylot and Wlot play a clip only when the state differs, so
 * repeated calls do not restart it. The Instant variants also jump near the end of the clip.
 */
using System;
using UnityEngine;

public class CameraMoveControl : MonoBehaviour
{

	public UnityEngine.AnimationClip AnimacjaWlotu;
	public UnityEngine.AnimationClip AnimacjaWylotu;
		
	private enum CameraState
	{
		None,
		Side,
		Center
	}
	
	/// <summary>
	/// While the state is None, which lasts until the first call of any of the four switch methods,
	/// every one of them goes through its branch.
	/// </summary>
	private CameraState state;
	
	void Awake()
	{
		animation.AddClip(AnimacjaWlotu,"wlot");
		animation.AddClip(AnimacjaWylotu,"wylot");
		
		animation["wlot"].wrapMode=WrapMode.ClampForever;	
		animation["wylot"].wrapMode=WrapMode.ClampForever;							
		
		state = CameraState.None;
		animation.Play("wylot");
		animation["wylot"].normalizedTime = 0.99f;
		
	}

//FOV
	int width;
	int height;
	
	/// <summary>
	/// Width and height start at 0, so the first frame always sets the fov; after that, only a
	/// change in screen size does.
	/// </summary>
	void Update() {
		if (width != Screen.width || height != Screen.height) {
			
			width=Screen.width;	
			height=Screen.height;	
			
			
				
				// The aspect is height over width rounded to two places, so 1536x2048 gives 1.33,
				// which is at most 1.34, and the fov becomes 23.
				float aspect = (float)Math.Round((float)height/(float)width, 2);
				
				if(aspect<=1.34f) {
						Camera.main.fov = 23.0f;
				} else if(aspect<=1.51f) {
						Camera.main.fov = 23.5f;
				} else if(aspect<=1.61f) {
						Camera.main.fov = 24.0f;
				} else if(aspect<=1.68f) {
						Camera.main.fov = 24.0f;
				} else if(aspect<=1.72f) {
						Camera.main.fov = 24.0f;
				} else if(aspect<=1.79f) {
						Camera.main.fov = 24.0f;
				} else {
						Camera.main.fov = 24.0f;
				}
				
		}
	}

	public void Wylot()
	{
		if(state != CameraState.Side)
		{
			animation.Play("wylot");
			state = CameraState.Side;
		}
	}
	public void Wlot()
	{
		if(state != CameraState.Center)
		{
			animation.Play("wlot");
			state = CameraState.Center;
		}
	}

	public void WylotInstant()
	{
		if (state != CameraState.Side)
		{
			// Jumping to 0.99 after Play, which rewinds a stopped clip, shows the end pose almost
			// immediately.
			animation.Play("wylot");
			animation["wylot"].normalizedTime = 0.99f;
			state = CameraState.Side;
		}
	}

	public void WlotInstant()
	{
		if (state != CameraState.Center)
		{
			animation.Play("wlot");
			animation["wlot"].normalizedTime = 0.99f;
			state = CameraState.Center;
		}
	}

	public void WylotEnd()
	{
		
	}

	public void WlotEnd()
	{
		
	}
}

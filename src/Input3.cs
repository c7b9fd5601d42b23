/*
 * Turns the left mouse button into a touch-style list: each frame Update clears the static touches
 * list and adds sTouch entries with the cursor position and a TouchPhase, which the static
 * ButtonDown, Button and ButtonUp queries read by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class Input3 : MonoBehaviour {

	public Input3 () {

	}

	[System.Serializable]
	public struct sTouch{
		
		public Vector3 position;
		public TouchPhase phase;
		
	}

	public static List<sTouch> touches = new List<sTouch>();


	void Update(){

		// Cleared every frame, so the list only describes the current frame and is empty while the
		// button is idle.
		touches.Clear();

		// Skipping the press frame reports a fresh press only as Began; a held button is always
		// Stationary and never Moved.
		if ( Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) ) {
			sTouch touch = new sTouch();
			touch.position = Input.mousePosition;
			touch.phase = TouchPhase.Stationary;
			touches.Add( touch );
		}

		if ( Input.GetMouseButtonDown(0) ) {
			sTouch touch = new sTouch();
			touch.position = Input.mousePosition;
			touch.phase = TouchPhase.Began;
			touches.Add( touch );
		}

		if ( Input.GetMouseButtonUp(0) ) {
			sTouch touch = new sTouch();
			touch.position = Input.mousePosition;
			touch.phase = TouchPhase.Ended;
			touches.Add( touch );
		}

	}

	/// <summary>
	/// An index at or past touches.Count gives false.
	/// </summary>
	public static bool ButtonUp(int i){
		if ( i < touches.Count ) 
		if ( touches[i].phase == TouchPhase.Canceled || 
			touches[i].phase == TouchPhase.Ended ) {
			return true;
		}

		return false;
	}

	public static bool ButtonDown (int i) {
        if (i < touches.Count)
            if ( touches[i].phase == TouchPhase.Began ) {
                return true;
            }

        return false;
	}

	public static bool Button(int i){
		if ( i < touches.Count ) 
		if ( touches[i].phase == TouchPhase.Moved || 
			touches[i].phase == TouchPhase.Stationary ) {			
			return true;
		}

		return false;
	}

}

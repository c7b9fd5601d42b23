/*
 * Turns autorotation on for all four orientations at start and on resume, and off for all of them
 * while the app is paused.
 */
using UnityEngine;

public class OrientationStuff : MonoBehaviour {
    bool allowLandscape;
    
	// Use this for initialization
	void Start () {
	  setOrientation();
	}
    
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            setOrientation();
        }
        else
        {
            // While paused, no autorotation flag is left on, so the orientation stays where it was
            // until resuming calls setOrientation.
            Screen.autorotateToPortrait = false;
            Screen.autorotateToPortraitUpsideDown = false;
            Screen.autorotateToLandscapeRight = false;
            Screen.autorotateToLandscapeLeft = false;
        }
    }
	// Update is called once per frame
	void Update () {

    }

    void setOrientation()
    {
        Screen.autorotateToPortrait=true;
        Screen.autorotateToPortraitUpsideDown=true;
        Screen.autorotateToLandscapeRight=true;
        Screen.autorotateToLandscapeLeft=true;
    }
}

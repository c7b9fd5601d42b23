/*
 * Scales the splash once in Awake: landscape screens get _LandscapeScale, and square or portrait
 * screens get _PortraitScale.
 */
using UnityEngine;

public class SplashScale : MonoBehaviour {
	public float _LandscapeScale = 0.4f;
	public float _PortraitScale = 0.6f;
	void Awake () {
		float scale;
		if(Screen.width > Screen.height)
		{
			scale = _LandscapeScale;
		}else 
		{
			scale = _PortraitScale;
		}
		(GetComponent<RectTransform>()).localScale = Vector3.one*scale;
	}
}

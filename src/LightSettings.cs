/*
 * Applies the configured intensity to this object's Light at start, if it has one.
 */
using UnityEngine;

public class LightSettings : MonoBehaviour {

	public float intensity = 1.15f;
	
	void Start () {
		
		Light li = (Light)GetComponent(typeof(Light));
		if(li){
			li.intensity = intensity;
		}
		
	}
}

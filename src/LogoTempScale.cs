using UnityEngine;

public class LogoTempScale : MonoBehaviour 
{
	Vector3 org_scale;
	// Use this for initialization
	void Awake () 
	{
		// Only devices whose name lacks "iPad" get 90% of the authored scale.
		if (SystemInfo.deviceName.Contains("iPad"))
		{
					
		}
		else
		{
			transform.localScale = transform.localScale * 0.9f;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}

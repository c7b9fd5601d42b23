/*
 * Holds empty Unity handlers and an empty onWlotEnd receiver for page switch messages.
 */
using UnityEngine;

public class PhotoShootFrame : MonoBehaviour
{
	void Start ()
	{
	}

	void Update ()
	{
		
	}
	
	void RunPhotoShoot()
	{
	}
	
	void onWlotEnd()
	{
	}
}

/*
 * Orbits this pivot and sets the camera's distance along its local z. Dragging adds to an angular
 * velocity that decays each frame, so the view keeps turning and slowly stops. The scroll wheel
 * moves a target distance that the camera eases toward. Start picks a random tilt, plus a spin
 * speed between 2 and 5 in a random direction.
 */
using UnityEngine;

public class GalleryCameraControl : MonoBehaviour
{
	float touch_distance;
	
	public float MinYAngle = 10.0f;
	public float MaxYAngle = 30.0f;
	
	public float DistanceMin = 5.0f;
	public float DistanceMax = 15.0f;
	public float DistanceChangeSpeed = 3.0f;
	
	bool mouse_pressed;
	Vector3 prev_mouse_point;
	
	public Vector3 CamRotation;
	
	[HideInInspector]
	public Vector3 CamRotationDelta;
	
	float zoom = 1;
	
	float distance;
	float distance_target;	
	
	public GameObject TheCamera;

	bool twoTouches;
	
	public Vector3 mouse_delta;
	
	void Start ()
	{
		distance = TheCamera.transform.localPosition.z;
		// Distances are negative local z, so the clamp runs from -DistanceMax to -DistanceMin,
		// which is -15 to -5 with the defaults.
		distance_target = -DistanceMax;
		
		CamRotation.x = Random.Range(MaxYAngle/2.0f, MaxYAngle);
		CamRotation.y = Random.Range(0.0f,360.0f);
		
		CamRotationDelta.x = 1;
		CamRotationDelta.y = Random.Range(2.0f,5.0f) *  Mathf.Sign(Random.Range(-1.0f,1.0f)) ;
		
	}

	void Update ()
	{
		if(!twoTouches)	
		{
			
			if(Input.GetMouseButtonDown(0))
			{
				prev_mouse_point = Input.mousePosition;
				mouse_pressed = true;
			}
	
			if(Input.GetMouseButton(0) && mouse_pressed)
			{
				mouse_delta = Input.mousePosition - prev_mouse_point;
				
				prev_mouse_point = Input.mousePosition;
			}
			else if(!Hand.instance.touched)
			{
				mouse_delta = Vector3.zero;
			}
			if(Input.GetMouseButtonUp(0))
			{
				mouse_pressed = false;
			}
		}
		
		CamRotationDelta.x += -mouse_delta.y * 0.01f;
		
		CamRotationDelta.y += mouse_delta.x * 0.01f;
		
		CamRotation+=CamRotationDelta ;
		
		CamRotation.x= Mathf.Clamp(CamRotation.x, MinYAngle, MaxYAngle);
		
		// Each frame keeps 95 percent of the spin, so a delta of 4 falls to about 2.4 after ten
		// frames.
		CamRotationDelta = Vector3.Lerp(CamRotationDelta, Vector3.zero,0.05f);
		
		
		transform.localRotation = Quaternion.identity;
        transform.Rotate(CamRotation);

		
		distance_target += Input.GetAxis("Mouse ScrollWheel") * DistanceChangeSpeed;
		
		distance_target = Mathf.Clamp(distance_target, -DistanceMax, -DistanceMin);
		
		distance = Mathf.Lerp(distance, distance_target , 0.1f);
		
		
		Vector3 camera_pos = TheCamera.transform.localPosition;
		
		camera_pos.z = distance;
		
		TheCamera.transform.localPosition = camera_pos;
	}
}

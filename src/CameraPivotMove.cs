/*
 * Tilts this object from the device accelerometer. Each frame the reading is remapped for the
 * screen orientation, and the smoothed value is lerped toward it by Bezwladnosc. That value is
 * then clamped and scaled into X and Y angles. The rotation is rebuilt from identity only when
 * those angles differ by more than 0.02 from the ones last applied.
 */
using UnityEngine;

public class CameraPivotMove : MonoBehaviour
{
	public  float Bezwladnosc = 0.2f;

	float ClampX = 0.95f;
	float ClampY = 0.4f;
	float MultX = 13;
	float MultY = 20;
		
	private Vector3 accel_lerp;
	private Vector3 tilt;
	private Vector3 roll_inp = Vector3.zero;

	void Start() 
	{
	}
	
	void Update() 
	{
		// An upper X bound of 0 keeps the X angle between -ClampX*MultX and 0, which is -12.35 to
		// 0 degrees with the defaults.
		float clampx = -ClampX, clampy = 0;
		Vector3 roll_inp = Vector3.zero;
		
		if (Screen.orientation == ScreenOrientation.Portrait)
		{
			clampx = -ClampX;
			clampy = 0;
			
			roll_inp.x = iPhoneInput.acceleration.x;
			roll_inp.y = iPhoneInput.acceleration.y;
			roll_inp.z = iPhoneInput.acceleration.z;
		}

		if (Screen.orientation == ScreenOrientation.PortraitUpsideDown)
		{
			clampx = -ClampX;
			clampy = 0;
			
			roll_inp.x = -(1 + iPhoneInput.acceleration.z);
			roll_inp.y = iPhoneInput.acceleration.x;
			roll_inp.z = iPhoneInput.acceleration.z;
		}

		if (Screen.orientation == ScreenOrientation.LandscapeLeft)
		{
			clampx = -ClampX;
			clampy = 0;

			roll_inp.x = iPhoneInput.acceleration.x;
			roll_inp.y = iPhoneInput.acceleration.y;
			roll_inp.z = iPhoneInput.acceleration.z;
		}
		
		if (Screen.orientation == ScreenOrientation.LandscapeRight)
		{
			clampx = -ClampX;
			clampy = 0;

			roll_inp.x = -iPhoneInput.acceleration.x;
			roll_inp.y = -iPhoneInput.acceleration.y;
			roll_inp.z = iPhoneInput.acceleration.z;
		}
		
		// With Bezwladnosc at 0.2, the smoothed value moves a fifth of the way toward the new
		// reading each frame.
		accel_lerp = Vector3.Lerp(accel_lerp, roll_inp, Bezwladnosc);
		
		Vector3 rot = new Vector3(
			Mathf.Clamp(accel_lerp.x, clampx, clampy) * MultX,
			Mathf.Clamp(accel_lerp.y, -ClampY, ClampY) * MultY,
			0);

		if( (rot - tilt).magnitude > 0.02f)
		{
			tilt = rot;
			transform.rotation = Quaternion.identity;
		        transform.Rotate(tilt.x,tilt.y,tilt.z);
		}
	}
}

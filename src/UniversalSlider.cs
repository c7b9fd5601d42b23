/*
 * Lets a press on this collider drag ObjectToSlide vertically with a springy overscroll. While the
 * button is held, pointer movement in world space moves the object, which may go up to granica
 * past [minY, maxY]. Releasing turns the last movement into a velocity that decays 10% per frame,
 * and out of range the object eases back with no momentum. Rewind aligns the object with this
 * renderer's top edge and records that position. SetMaxLen then derives the bounds from it, so
 * Rewind must run first.
 */
using UnityEngine;

public class UniversalSlider : MonoBehaviour {
	
	Vector3 oPosition;
	
	Vector3 touchPoint;
	
	float maxY;
	float minY;
	
	bool grabed;
	
	
	public float maxDY = 1.0f;
	public float minDY = -1.0f;
	public float speedFactor= 1.0f;
	public float granica = 1.0f;
	
	
	public GameObject ObjectToSlide;
	public Camera camera;
	
	
	private float velocity;
	
	
	void OnMouseOver()
	{
		// Runs only while the pointer is over this collider, so the wheel scrolls only when
		// hovering.
		velocity+= Input.GetAxis("Mouse ScrollWheel")*4;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit hitInfo;
			hitInfo = new RaycastHit();
			
			if (collider.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hitInfo, 100.0f))
			{
				// The first point comes from the hit and later ones from ScreenToWorldPoint, and
				// both are in world space.
				touchPoint = hitInfo.point;
				
				grabed = true;
			}
		}
		
		if ((Input.GetMouseButton(0))&&(grabed))
		{
			Vector3 newTouchPoint = camera.ScreenToWorldPoint(Input.mousePosition);
			
			float dy = (newTouchPoint.y - touchPoint.y) * speedFactor;
			
			touchPoint = newTouchPoint;
			
			Vector3 pos = ObjectToSlide.transform.localPosition;
			
			
			
			pos.y += dy;
			
			if(pos.y > maxY || pos.y < minY)
			{
				// Example: with maxY 2 and granica 1, a drag to 3.5 stops at 3.
				if(pos.y > maxY + granica)
					pos.y = maxY+granica;
				
				if(pos.y < minY - granica)
					pos.y = minY-granica;
			}
			
			ObjectToSlide.transform.localPosition = pos;
			
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			if(grabed)
			{
				grabed = false;
				
				Vector3 newTouchPoint = camera.ScreenToWorldPoint(Input.mousePosition);
				float dy = (newTouchPoint.y - touchPoint.y) * speedFactor;
				
				touchPoint = newTouchPoint;
				
				Vector3 pos = ObjectToSlide.transform.localPosition;
				
				
				pos.y += dy;
				
				ObjectToSlide.transform.localPosition = pos;
				
				// The release velocity comes from the last frame's movement alone.
				velocity = dy / Time.deltaTime;
			}
		}
		
		
		
		if(!grabed)
		{
			float velocityD = velocity * Time.deltaTime;
			Vector3 pos = ObjectToSlide.transform.localPosition;
			
			if(pos.y > maxY || pos.y < minY)
			{
			
				//jezeli poza zakresem, to dziala inna fizyka
				if(pos.y > maxY)
				{
					// Out of range, the object eases 10% back per frame and momentum is dropped.
					pos.y = Mathf.Lerp(pos.y, maxY, 0.1f);
				}
				if(pos.y < minY)
				{
					pos.y = Mathf.Lerp(pos.y,  minY, 0.1f);
				}
				
				velocityD = 0.0f;
				
				velocity = 0.0f;
			}
			
			velocity *= 0.9f;
			
			
			pos.y += velocityD;
				
			ObjectToSlide.transform.localPosition = pos;
		}
	}
	
	public void Rewind()
	{
		Vector3 pos = ObjectToSlide.transform.position;
		// Places the object at this renderer's top edge: its centre y plus half the world-space
		// bounds height.
		pos.y = transform.position.y + renderer.bounds.size.y/2.0f;
		
		ObjectToSlide.transform.position = pos;
		
		oPosition = ObjectToSlide.transform.localPosition;
	}
	
	public void SetMaxLen(float aLength)
	{
		// A negative length becomes 0, and minDY is always reset to −0.3. Example: with
		// oPosition.y 1 and length 4, the bounds are 5 and 0.7.
		if(aLength < 0.0f)
		{
			aLength = 0.0f;
		}
		
		maxDY = aLength;
		
		minDY = -0.3f;
		
		maxY = oPosition.y + maxDY;
		
		minY = oPosition.y + minDY;
	}
	
	
}

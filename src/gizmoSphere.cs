/*
 * Draws a red wire sphere of radius 0.05 at the object's position in the scene view.
 */
using UnityEngine;

public class gizmoSphere : MonoBehaviour {

	public gizmoSphere()
	{
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, 0.05f);
		Vector3 scale = transform.localScale;
		if(scale.x>1)
		{
			scale.x-=Mathf.Abs(1-scale.x) *0.4f;
		}
		else
		{
			scale.x+=Mathf.Abs(1-scale.x) * 0.4f;
		}
	}
	
	
}

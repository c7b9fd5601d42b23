/*
 * Eases the object each frame, by 30% of the remaining gap, toward its IPadTransform position when
 * hidden or 4 units toward -x when shown.
 */
using UnityEngine;

public class Slider : MonoBehaviour 
{
	public bool hide = true;
	Vector3 CurrPos;
	Vector3 TargPos;
	Vector3 HidePos;
	Vector3 ShowPos;
	Vector3 SpanVec = new Vector3(4,0,0);
	IPadTransform iPT;
	
	void Start ()
	{
		iPT = (IPadTransform) transform.GetComponent(typeof(IPadTransform));
		HidePos = iPT.getLocalPos();
		ShowPos = HidePos - SpanVec;
		CurrPos = hide ? HidePos : ShowPos;
	}
	
	void Update () 
	{
		// Read every frame so the slide follows the anchor if it moves.
		HidePos = iPT.getLocalPos();
		ShowPos = HidePos - SpanVec;
		
		if (hide)
			TargPos = HidePos;
		else
			TargPos = ShowPos;
		
		CurrPos = Vector3.Lerp(CurrPos,TargPos,0.3f);
		transform.localPosition  = CurrPos;
	}
}

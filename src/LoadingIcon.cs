/*
 * Spins the object about Z at angularSpeed degrees per second, starting from startRotation. It
 * also scales the initial localScale by a factor driven by a timer that advances at scaleAnimSpeed
 * per second.
 */
using UnityEngine;

public class LoadingIcon : MonoBehaviour
{

	#region PUBLIC METHODS
	
	#endregion

	#region OVERWRITTEN METHODS
	
	void Awake()
	{
		angle = startRotation;
		m_Transform = transform;
		startScale = m_Transform.localScale;
	}
	
	void OnDestroy()
	{		
	}
	
	
	void Update()
	{
		float scale = 1f;
		// A positive speed samples scaleAnim at the timer. Otherwise the factor is the timer
		// clamped to 0..1, so with a speed of zero the factor stays at 0.
		if (scaleAnimSpeed > 0)
		{
			scale = scaleAnim.Evaluate(animTimer);
		}
		else 
		{
			scale = Mathf.Clamp01(animTimer);
		}
		m_Transform.localScale = startScale * scale;
		
		animTimer += scaleAnimSpeed* Time.deltaTime;
		angle += angularSpeed * Time.deltaTime;
		
		m_Transform.rotation =  Quaternion.Euler(0, 0, angle);
		
	}
	
	#endregion

	#region PROTECTED MEMBERS

	
	#endregion

	#region PRIVATE MEMBERS
	
	public float angularSpeed = 1f;
	public float startRotation;
	public AnimationCurve scaleAnim;
	public float scaleAnimSpeed;
	public float scaleDownSpeed;
	
	private float angle;
	private float animTimer ;
	private Vector3 startScale;
	private Transform m_Transform;

	#endregion
}

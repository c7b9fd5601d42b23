/*
 * Measures frames per second over windows of just over half a second of real time. While Block is
 * set, it also busy-waits each frame until 1/60 s has passed since the previous frame, which caps
 * the rate near 60.
 */
using UnityEngine;

[AddComponentMenu("Util/FrameRateManager")]
public class FrameRateManager : MonoBehaviour
{
	
	public bool Block = true;
	double updateInterval = 0.5; 
	
	float lastInterval; 
	float frames = 0;
	float fps;
	
	double oldTime;
	double deltaTime;
	double curTime;
	TextMesh labelText;

	// Use this for initialization
	void Start ()
	{
	  deltaTime = 1.0/60;
      labelText = GetComponent(typeof(TextMesh)) as TextMesh;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
        
		frames++; 
		float timeNow = Time.realtimeSinceStartup; 
		// For example, 31 frames counted over 0.52 s gives an fps of about 59.6.
		if( timeNow > lastInterval + updateInterval ){ 
			fps = frames / (timeNow - lastInterval); 
	
			frames = 0; 
			lastInterval = timeNow; 
		}
		
	if(Block)
	{
	  curTime =  Time.realtimeSinceStartup;
      // Spins the CPU without yielding until the gap since oldTime reaches deltaTime.
      while( (curTime - oldTime) < deltaTime )
      {
          curTime = Time.realtimeSinceStartup;
	  }
      oldTime = Time.realtimeSinceStartup;
	}
    }
}

/*
 * Singleton wrapper that renders BakeCam on demand into its target texture and hands that texture
 * out.
 */
using UnityEngine;

public class BakeCamera : MonoBehaviour {

	public static BakeCamera instance;
	public Camera BakeCam;

	void Awake() {
		
		instance = this;
		
	}
	
	void  Update (){
	
	}
	
	public void OnApplicationPause(bool pause){
		// Re-renders 0.2 s later on any pause change.
		Invoke("ForceRener",0.2f);
	}
	
	void ForceRener(){
		BakeCam.Render();
	}
	
	public void Bake(){
		BakeCam.Render();
	}
	
	public RenderTexture getBakedTexture(){
		return BakeCam.targetTexture;
	}
	
	public void KillMe(){
		Object.Destroy(gameObject);
	}
	
}

/*
 * Renders the camera once and copies rt into a texture, then sums the red channel of every pixel.
 * A zero sum stores "Korean Available" as 0 and switches a Korean selection to English; any other
 * sum stores 1. The object then destroys itself.
 */
using UnityEngine;

public class KoreanDetection : MonoBehaviour 
{
	public RenderTexture rt;
	public Camera c;

	void Start() 
	{
		c.Render();
			
		RenderTexture backup_render_texture = RenderTexture.active;
		// ReadPixels reads from the active render texture, so rt is made active and the previous
		// one is restored afterwards.
		RenderTexture.active = rt;
		Texture2D tex = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false);
		tex.ReadPixels (new Rect(0, 0, rt.width, rt.height), 0, 0, false);
		tex.Apply();
		RenderTexture.active = backup_render_texture;	
		
		Color32[] co = tex.GetPixels32();
		int tc = 0;
		for (int i = 0; i != co.Length; i++)
		{
			tc += co[i].r;
		}
				
		string TextLanguage = TextManager.getSelectedLanguage();		
		if (string.IsNullOrEmpty (TextLanguage))
		{
			TextManager.Init ();
			TextLanguage = TextManager.getSelectedLanguage ();			
		}
							
		if (tc == 0)
		{			
			if (TextLanguage == SystemLanguage.Korean.ToString())
			{
				TextManager.SelectLanguage(SystemLanguage.English);	
			}	
			PlayerPrefs.SetInt("Korean Available", 0);
		}
		else
		{
			PlayerPrefs.SetInt("Korean Available", 1);
		}
		
		
		Destroy(gameObject);
	}
}

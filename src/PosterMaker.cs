/*
 * Renders TheCamera once into a temporary 3400 by 6400 render texture with a 24-bit depth buffer,
 * copies the pixels into a CPU-side RGB texture, encodes it as PNG and writes Poster.png under the
 * save master path, replacing any earlier file.
 */
using UnityEngine;
using System.IO;

public class PosterMaker : MonoBehaviour {

	public Camera TheCamera;
	
    [ContextMenu("Fotka")]
    void Fotka()
    {
		RenderTexture rt = RenderTexture.GetTemporary(3400,6400,24);
		TheCamera.targetTexture = rt;
		TheCamera.Render();	
		
		
		// ReadPixels copies from whichever render texture is active, so the active one must be set
		// before the read and cleared after it.
		RenderTexture.active = rt;
		Texture2D Tex2D = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false);
		Tex2D.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
		RenderTexture.active = null;
		
		RenderTexture.ReleaseTemporary(rt);
		TheCamera.targetTexture = null;
		
		byte[] bytes = PNG.IDEncodeToPNG(Tex2D);
		DestroyImmediate(Tex2D);
		FileStream file = new FileStream(SaveGame.GetMasterPath()+"Poster.png", FileMode.Create, FileAccess.Write);
        file.Write(bytes, 0, bytes.Length);
        file.Close();
        bytes = null;
    }
}

/*
 * Holds a Texture2D that is loaded from Resources by name only when load is called.
 */
using UnityEngine;

public class DelayedTexture2D : MonoBehaviour
{
	string name;
	Texture2D texture;
	
	void load()
	{
		texture=(Texture2D)Resources.Load(name);
	}
	
	void clear()
	{
		texture=null;
	}
	
	Texture2D get()
	{
		return texture;
	}
}

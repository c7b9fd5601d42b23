/*
 * Holds one shop material's settings, an editor command that sizes the tiling from its texture,
 * and an unlock flag with a snapshot that reset restores.
 */
using UnityEngine;

public class Materialy : MonoBehaviour {
	public string IkonaSklepowaName;
	public string TeksturaName;
	public string[] TeksturaBurnedName;
	public string[] TeksturaBump;
	public bool Unlocked = true;
	/// <summary>
	/// 2 means no snapshot; 1 or 0 is Unlocked as first seen by isUnlocked.
	/// </summary>
	private int unlockedCopy = 2;
	
	public Color Specular;
	public bool LoopX;
	public float TilingX = 1;
	public int Height = 1;
	
	public int Cena;
	public int id;
	public bool Kupiony;
	public bool Farba;
	[HideInInspector]
	public ShopCategory Kategoria;
	
	[ContextMenu ("Update Size")]
	void UpdateSize ()
	{
		Texture2D mat = (Texture2D) Resources.Load ("_brushes/" + TeksturaName);
		
		if (mat)
		{
			// E.g. a 256×64 texture gives TilingX 2 and Height 4.
			TilingX = 512.0f / mat.width;
			Height = Mathf.FloorToInt (mat.height / 16.0f);
		}
	}
	
	public void reset()
	{
		if (unlockedCopy == 1) 
			Unlocked = true;
		else if (unlockedCopy == 0) 
			Unlocked = false;
		unlockedCopy = 2;
	}
	
	public bool isUnlocked()
	{
		if (unlockedCopy == 2) 
		{
			if (Unlocked) 
				unlockedCopy = 1;
			else 
				unlockedCopy = 0;
		}
		
		if (Unlocked == false) 
		{
			// A locked item becomes unlocked if PlayerPrefs holds 1 under the object's name.
			if (PlayerPrefs.GetInt(transform.name) == 1) 
				Unlocked = true;
			else 
				Unlocked = false;
		}
		return Unlocked;
	}
}

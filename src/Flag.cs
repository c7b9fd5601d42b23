/*
 * Draws a language flag as one quad whose UVs pick a rectangle of a 1024-pixel texture atlas, and
 * animates a shrink-and-grow swap of its language. Build creates the arrays and the mesh, then
 * changeLangUV sets UvStart/UvEnd from mLanguage and UpdateUVs writes them, so Build must run
 * before any UV call. The language is saved in PlayerPrefs under mButtonName. Another object
 * starts a swap by setting mNewLanguage and mState, and Update finishes it, calling
 * TextManager.instance.startRotateTexts at the end.
 */
using UnityEngine;


public enum FlagState
{
	idle,
	disappearing,
	appearing
}

public class Flag : MonoBehaviour 
{
	public LanguageID mLanguage;
	public LanguageID mNewLanguage;
	public FlagState mState;
	public static bool mStartRotate;
	public string mButtonName;
	/// <summary>
	/// Current uniform scale of the animation; the appearing phase settles it at 0.7.
	/// </summary>
	float mScale;
	/// <summary>
	/// Atlas corners as fractions with y measured down from the top; UpdateUVs flips y.
	/// </summary>
	Vector2 UvStart;
	Vector2 UvEnd;
	
	Vector3[]  newVertices;
	int[] newTriangles;
	Vector2[] newUVs;
	Color[] newColors;
	Mesh mesh;
	
	public void  UpdateUVs ()
	{
		// Corners follow the vertex order set in Build; e.g. English UvStart.y = 268/1024 ≈ 0.262
		// gives v ≈ 0.738 on the top edge.
		newUVs[0] = new  Vector2(UvStart.x, 1-UvStart.y);
		newUVs[1] = new  Vector2(UvEnd.x, 1-UvStart.y);
		newUVs[2] = new  Vector2(UvEnd.x, 1-UvEnd.y);
		newUVs[3] = new  Vector2 (UvStart.x, 1-UvEnd.y);
		
		// A fresh mesh has no UVs yet, so during the first Build this skips and Build uploads
		// newUVs itself.
		if (mesh.uv.Length > 0)
			mesh.uv = newUVs;
	}
	
	public void Build()
	{
		newVertices = new Vector3[4];
		newUVs = new Vector2[4];
		newTriangles = new int[6];
		newColors = new Color[4];
		
		// Two triangles, 0-1-3 and 1-2-3, split the quad along the 1-3 diagonal.
		newTriangles[0] = 0;
		newTriangles[1] = 1;
		newTriangles[2] = 3;
		newTriangles[3] = 1;
		newTriangles[4] = 2;
		newTriangles[5] = 3;
		
		newVertices[0] = new Vector3 (-5f,  5f, 0f);
		newVertices[1] = new Vector3 ( 5f,  5f, 0f);
		newVertices[2] = new Vector3 ( 5f, -5f, 0f);
		newVertices[3] = new Vector3 (-5f, -5f, 0f);
		
		newColors[0] = new Color(1,1,1,1);
		newColors[1] = new Color(1,1,1,1);
		newColors[2] = new Color(1,1,1,1);
		newColors[3] = new Color(1,1,1,1);
		
		// Created once and reused, since OnDrawGizmos calls Build again and again in the editor.
		if (!mesh) 
		{
			mesh = new Mesh ();
			(GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = mesh;
		}
		
		changeLangUV();
		
		// Cleared before assigning so old triangles never refer to vertices the new array lacks.
		mesh.Clear ();
		mesh.vertices = newVertices;
		mesh.uv = newUVs;
		mesh.colors = newColors;
		mesh.subMeshCount = 1;
		mesh.SetTriangles(newTriangles, 0);
		mesh.RecalculateBounds ();
	}
	
	// Use this for initialization
	void Start () 
	{
		mState = FlagState.idle;
		mScale = 1.0f;
		
		Build();
		
		// -1 marks a missing key: the first run saves the inspector language, later runs restore
		// the saved one.
		int iLanguage = PlayerPrefs.GetInt(mButtonName, -1);
		if (iLanguage == -1) // jezeli brak informacji w pamieci, zapisz jezyk domyslny
			PlayerPrefs.SetInt(mButtonName, (int)mLanguage);
		else
			mLanguage = (LanguageID)iLanguage; // jezeli z pamieci - nadaj flaga odpowiednia do niego grafike
		
		// Build used the inspector value, so the UVs are applied again for the restored language.
		changeLangUV();
	}
	
	/// <summary>
	/// na podstawie mLanguage ustawia odpowiednie uvki na flage
	/// </summary>
	public void changeLangUV()
	{
		// Pixel positions are divided by 1024 to get 0–1 fractions, e.g. 728/1024 ≈ 0.711; a
		// language with no case keeps the previous rectangle.
		switch (mLanguage)
		{
		case LanguageID.English:
			UvStart.x = 728.0f / 1024.0f;
			UvStart.y = 268.0f / 1024.0f;
			UvEnd.x   = 870.0f / 1024.0f;
			UvEnd.y   = 410.0f / 1024.0f;
			break;
		case LanguageID.French:
			UvStart.x = 272.0f / 1024.0f;
			UvStart.y = 268.0f / 1024.0f;
			UvEnd.x   = 414.0f / 1024.0f;
			UvEnd.y   = 408.0f / 1024.0f;
			break;
		case LanguageID.German:
			UvStart.x = 500.0f / 1024.0f;
			UvStart.y = 42.0f / 1024.0f;
			UvEnd.x   = 642.0f / 1024.0f;
			UvEnd.y   = 184.0f / 1024.0f;
			break;
		case LanguageID.Italian:
			UvStart.x = 272.0f / 1024.0f;
			UvStart.y = 42.0f / 1024.0f;
			UvEnd.x   = 414.0f / 1024.0f;
			UvEnd.y   = 182.0f / 1024.0f;
			break;
		case LanguageID.Spanish:
			UvStart.x = 44.0f / 1024.0f;
			UvStart.y = 42.0f / 1024.0f;
			UvEnd.x   = 186.0f / 1024.0f;
			UvEnd.y   = 184.0f / 1024.0f;
			break;
		case LanguageID.Japanese:
			UvStart.x = 728.0f / 1024.0f;
			UvStart.y = 42.0f / 1024.0f;
			UvEnd.x   = 870.0f / 1024.0f;
			UvEnd.y   = 184.0f / 1024.0f;
			break;
		case LanguageID.SimplifiedChinese:
			UvStart.x = 500.0f / 1024.0f;
			UvStart.y = 268.0f / 1024.0f;
			UvEnd.x   = 642.0f / 1024.0f;
			UvEnd.y   = 410.0f / 1024.0f;
			break;
		case LanguageID.Polish:
			UvStart.x = 44.0f / 1024.0f;
			UvStart.y = 268.0f / 1024.0f;
			UvEnd.x   = 186.0f / 1024.0f;
			UvEnd.y   = 410.0f / 1024.0f;
			break;
		case LanguageID.Arabic:
			UvStart.x = 44.0f / 1024.0f;
			UvStart.y = 494.0f / 1024.0f;
			UvEnd.x   = 188.0f / 1024.0f;
			UvEnd.y   = 638.0f / 1024.0f;
			break;
		}
		
		UpdateUVs();
	}
	
	public LanguageID getLanguage()
	{
		return mLanguage;
	}
	
	/// <summary>
	/// Only stores the value; the UVs change when changeLangUV is next called.
	/// </summary>
	public void setLanguage(LanguageID aLanguage)
	{
		mLanguage = aLanguage;
		PlayerPrefs.SetInt(mButtonName, (int)mLanguage);
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch (mState)
		{
			case FlagState.disappearing: 
				// Each frame moves 30% of the remaining distance, e.g. 0.7 → 0.493 → 0.348, so the
				// timing is counted in frames.
				mScale = Mathf.Lerp(mScale, 0.01f, 0.3f);
				if (mScale < 0.02f)
				{
					mScale = 0.01f;
					// The language is swapped while the flag is nearly invisible.
					setLanguage ( mNewLanguage );
					changeLangUV();
					mState = FlagState.appearing;
				}
				transform.localScale = Vector3.one * mScale;
				break;
			case FlagState.appearing: 
				mScale = Mathf.Lerp(mScale, 0.7f, 0.3f);
				if (mScale > 0.69f)
				{
					mScale = 0.7f;
					mState = FlagState.idle;
					TextManager.instance.startRotateTexts();
				}
				transform.localScale = Vector3.one * mScale;
				break;
		}
	}
	
	void OnDrawGizmos()
	{
		Build();
	}
}

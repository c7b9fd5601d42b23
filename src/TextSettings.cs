/*
 * Shows a localized string on this object's TextMesh, looked up by textID through the shared
 * TextManager. UpdateLanguage sets the text, font, alignment and material for the selected
 * language; it runs on enable and whenever TextManager broadcasts UpdateLanguage. Update applies
 * the chosen scale every frame, and the colour when mSetColor is on. setNewTextID and
 * setOriginalTextID change the ID and refresh through TextManager.refreshLanguage, which
 * broadcasts again.
 */
using UnityEngine;

public class TextSettings : MonoBehaviour {

	public string textID 		= "Unknown Text ID";
	public string oTextID;
	public static TextManager textManager;
	private TextMesh textMesh;
	public bool UseScrollShader;
	
	Vector3 OriginalScale;
	public float mScale;
	public float mEmailScale;
	public bool mIsEmailScale;
	public Color mColor;
	public bool mSetColor;
	public TextAlignment mAlignment;
	
	// Use this for initialization
	void Start () 
	{
		// These inspector values are overwritten at start, so other code must set them afterwards.
		UseScrollShader = false;
		mIsEmailScale = false;
		mAlignment = TextAlignment.Left;
		
		OriginalScale		= transform.localScale;
		
		SetTextScale();
		
		// Remembers the starting ID for setOriginalTextID.
		oTextID = textID;
	}
	
	Vector3 SetTextScale()
	{
		if (mIsEmailScale)
			return Vector3.one * mEmailScale;
		else
			return Vector3.one * mScale;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mSetColor)
			renderer.material.color = mColor;
		
		Vector3 scale = SetTextScale();
		// Compared first so the transform is written only when the scale changes.
		if (scale != transform.localScale)
			transform.localScale = scale;
	}
	
	void OnEnable ()
	{
		// textManager is set in TextManager.Start; objects enabled before that wait for the
		// broadcast.
		if (textManager) 
			UpdateLanguage();
	}
	
	public void UpdateLanguage()
	{
		textMesh = (TextMesh)gameObject.GetComponent(typeof(TextMesh));
		
		if (textMesh)
		{
			SetTextScale();
			
			textMesh.text = textManager.GetStringByID(textID);
			
			switch (textManager.selectedLanguage)
			{
				case LanguageID.Japanese:
					textMesh.font 			= textManager.useJP_Font();
					textMesh.alignment 		= mAlignment;
					mEmailScale				= 0.026f;
					if (UseScrollShader)
						transform.renderer.material= textManager.JP_MAIL_SCR_MAT;
					else
						transform.renderer.material= textManager.JP_MAT;
					break;
				case LanguageID.SimplifiedChinese:
					textMesh.font 			= textManager.useCS_Font();
					textMesh.alignment 		= mAlignment;
					mEmailScale				= 0.026f;
					if (UseScrollShader)
						transform.renderer.material= textManager.CS_MAIL_SCR_MAT;
					else
						transform.renderer.material= textManager.CS_MAT;
					break;
				case LanguageID.Arabic:
					textMesh.font			= textManager.useAR_Font();
					// Arabic is always right-aligned, whatever mAlignment holds.
					textMesh.alignment 		= TextAlignment.Right;
					// The email scale takes effect only when mIsEmailScale is set: 0.032 here,
					// 0.026 for the other languages.
					mEmailScale				= 0.032f;
					if (UseScrollShader)
						transform.renderer.material= textManager.AR_SCR_MAT;
					else
						transform.renderer.material= textManager.AR_MAT;
					break;
				default:
					textMesh.font 			= textManager.useUN_Font();
					textMesh.alignment 		= mAlignment; // Left
					mEmailScale				= 0.026f;
					if (UseScrollShader)
						transform.renderer.material= textManager.UN_SCR_MAT;
					else
						transform.renderer.material= textManager.UN_MAT;
					break;
			}
		}
	}
	
	public void startRotateText()
	{
		if (gameObject.animation)
			gameObject.animation.Play();
	}
	
	public void changeLanguageEvent()
	{
		TextManager.instance.refreshLanguage();
	}
	
	public void setNewTextID(string id)
	{
		textID = id;
		
		changeLanguageEvent();
	}
	
	public void setOriginalTextID()
	{
		textID = oTextID;
		
		changeLanguageEvent();
	}
	
	/// <summary>
	/// Puts value in place of {0} in the text shown now, so call it after UpdateLanguage.
	/// </summary>
	public void FormatText(string value)
	{
		// E.g. the text "Score: {0}" with value "5" becomes "Score: 5"; a second call finds no
		// placeholder left.
		textMesh = (TextMesh)gameObject.GetComponent(typeof(TextMesh));
		
		if (textMesh)
			textMesh.text = string.Format(textMesh.text, value);
	}
	
}

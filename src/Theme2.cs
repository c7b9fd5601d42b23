/*
 * Dresses the room's four walls and ground with one of seven texture sets loaded by name from
 * Resources under _photothemes. Each set uses a "blue" image for walls 1 and 3, a plain one for
 * walls 2 and 4 and a separate ground image. Awake applies the starting theme and shows the
 * background button only when the themes preference is above zero, and nextTheme steps through the
 * sets in a loop.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Theme2 : MonoBehaviour {

	public GameObject backgroundButton;
	/// <summary>
	/// Asset names, three per theme: plain wall, blue wall and ground.
	/// </summary>
	public string bkg_cottage_preview_name;
	public string bkg_cottage_preview_blue_name;
	public string bkg_cottage_preview_ground_name;
	
		public string bkg_gallery_preview_name;
	public string bkg_gallery_preview_blue_name;
	public string bkg_gallery_preview_ground_name;
	
		public string bkg_hall_preview_name;
	public string bkg_hall_preview_blue_name;
	public string bkg_hall_preview_ground_name;
	
		public string bkg_hangings_preview_name;
	public string bkg_hangings_preview_blue_name;
	public string bkg_hangings_preview_ground_name;
	
		public string bkg_japan_preview_name;
	public string bkg_japan_preview_blue_name;
	public string bkg_japan_preview_ground_name;
	
		public string bkg_neandertal_preview_name;
	public string bkg_neandertal_preview_blue_name;
	public string bkg_neandertal_preview_ground_name;
	
			/// <summary>
			/// The set with no theme prefix is used by the default case, which covers index 6 and
			/// any other value outside 0 to 5.
			/// </summary>
			public string bkg_preview_name;
	public string bkg_preview_blue_name;
	public string bkg_preview_ground_name;
	
	
	
	public GameObject wall1;
	public GameObject wall2;
	public GameObject wall3;
	public GameObject wall4;
	
	public GameObject ground;
	
	/// <summary>
	/// 6 has no case of its own, so the first Awake applies the default set.
	/// </summary>
	private int currentTheme = 6;
	
	public static Theme2 instance;
	
	void Awake() {
		instance = this;
		setWallTextures(currentTheme);
		// A missing key reads as 0, so the button stays hidden until the preference is stored
		// above zero.
		if (PlayerPrefs.GetInt("pl.lorlarix.pottery.themes")>0)
		{
			backgroundButton.SetActiveRecursively (true);
		}else{
			backgroundButton.SetActiveRecursively (false);
		}
	}
	
	
	public void nextTheme(){
		
		// Cycles 0 to 6 and wraps: from 6 the next theme is 0, the cottage set.
		currentTheme = (currentTheme + 1) % 7;
		setWallTextures(currentTheme);
	}
	
	Texture2D LoadResource(string name)
	{			 
			
		 // Returns null when no texture asset of that name exists under _photothemes.
		 return (Texture2D)Resources.Load( "_photothemes/" + name);
		 
		 
		 
	
	}
	
	
	/// <summary>
	/// Any index from 0 to 5 picks a named set and every other value falls to the default set; each
	/// set does five loads and SetTexture calls, so adding a theme means a new case plus three name
	/// fields.
	/// </summary>
	public void setWallTextures(int aTheme)
	{
		
		// Asks Unity to release assets nothing references any more, such as textures from themes
		// that were replaced earlier.
		Resources.UnloadUnusedAssets();
	
		
		switch (aTheme) {
			case 0://Cottage	
				
				// renderer.material gives each wall its own material instance, so the texture swap
				// does not touch other objects sharing the original material.
				wall1.renderer.material.SetTexture("_MainTex", LoadResource(bkg_cottage_preview_blue_name));
				wall2.renderer.material.SetTexture("_MainTex", LoadResource(bkg_cottage_preview_name));
				wall3.renderer.material.SetTexture("_MainTex", LoadResource(bkg_cottage_preview_blue_name));
				wall4.renderer.material.SetTexture("_MainTex", LoadResource(bkg_cottage_preview_name));
			
				ground.renderer.material.SetTexture("_MainTex", LoadResource(bkg_cottage_preview_ground_name));
			break;
			
			
			case 1://Gallery
				wall1.renderer.material.SetTexture("_MainTex", LoadResource(bkg_gallery_preview_blue_name));
				wall2.renderer.material.SetTexture("_MainTex", LoadResource(bkg_gallery_preview_name));
				wall3.renderer.material.SetTexture("_MainTex", LoadResource(bkg_gallery_preview_blue_name));
				wall4.renderer.material.SetTexture("_MainTex", LoadResource(bkg_gallery_preview_name));
			
				ground.renderer.material.SetTexture("_MainTex", LoadResource(bkg_gallery_preview_ground_name));
			break;
			
				case 2://Hall
				wall1.renderer.material.SetTexture("_MainTex", LoadResource(bkg_hall_preview_blue_name));
				wall2.renderer.material.SetTexture("_MainTex", LoadResource(bkg_hall_preview_name));
				wall3.renderer.material.SetTexture("_MainTex", LoadResource(bkg_hall_preview_blue_name));
				wall4.renderer.material.SetTexture("_MainTex", LoadResource(bkg_hall_preview_name));
			
				ground.renderer.material.SetTexture("_MainTex", LoadResource(bkg_hall_preview_ground_name));
			break;
			
				case 3://Hangings
				wall1.renderer.material.SetTexture("_MainTex", LoadResource(bkg_hangings_preview_blue_name));
				wall2.renderer.material.SetTexture("_MainTex", LoadResource(bkg_hangings_preview_name));
				wall3.renderer.material.SetTexture("_MainTex", LoadResource(bkg_hangings_preview_blue_name));
				wall4.renderer.material.SetTexture("_MainTex", LoadResource(bkg_hangings_preview_name));
			
				ground.renderer.material.SetTexture("_MainTex", LoadResource(bkg_hangings_preview_ground_name));
			break;
			
				case 4://Japan
				wall1.renderer.material.SetTexture("_MainTex", LoadResource(bkg_japan_preview_blue_name));
				wall2.renderer.material.SetTexture("_MainTex", LoadResource(bkg_japan_preview_name));
				wall3.renderer.material.SetTexture("_MainTex", LoadResource(bkg_japan_preview_blue_name));
				wall4.renderer.material.SetTexture("_MainTex", LoadResource(bkg_japan_preview_name));
			
				ground.renderer.material.SetTexture("_MainTex", LoadResource(bkg_japan_preview_ground_name));
			break;
			
			
				case 5://Neandertal
				wall1.renderer.material.SetTexture("_MainTex", LoadResource(bkg_neandertal_preview_blue_name));
				wall2.renderer.material.SetTexture("_MainTex", LoadResource(bkg_neandertal_preview_name));
				wall3.renderer.material.SetTexture("_MainTex", LoadResource(bkg_neandertal_preview_blue_name));
				wall4.renderer.material.SetTexture("_MainTex", LoadResource(bkg_neandertal_preview_name));
			
				ground.renderer.material.SetTexture("_MainTex", LoadResource(bkg_neandertal_preview_ground_name));
			break;
			
			
				default:
				wall1.renderer.material.SetTexture("_MainTex", LoadResource(bkg_preview_blue_name));
				wall2.renderer.material.SetTexture("_MainTex", LoadResource(bkg_preview_name));
				wall3.renderer.material.SetTexture("_MainTex", LoadResource(bkg_preview_blue_name));
				wall4.renderer.material.SetTexture("_MainTex", LoadResource(bkg_preview_name));
			
				ground.renderer.material.SetTexture("_MainTex", LoadResource(bkg_preview_ground_name));
			break;
			
			
		}
		
		
		
		
	
	}
	
	
	
}

/*
 * Fades the scene between themes: lights and ambient color fade to a fade color, then background
 * and wheel textures, audio clip and effects are swapped and the lights fade up to the new theme's
 * colors. SwithTheme starts a change by setting fade_out and recording the start colors and time;
 * Update does the fading and switches to fade_in once the fade-out time has passed. Theme textures
 * are loaded by name from Resources under _themes/.
 */
using UnityEngine;

public class ThemeControl : MonoBehaviour {
	
	public Material WheelMaterial;
	public GameObject Background;
	public Light Light1;
	public Light Light2;
	[System.Serializable]
	public class Theme{
		public string BackgroundTextureName;
		public string WheelTextureName;
		public Color Color1;
		public Color Color2;
		public Color Ambient;
		public float FadeOutTime;
		public float FadeInTime;
		public Color FadeColor;
		public float SoundVolume;
	}
	
	public Theme GniecenieTheme;
	public Theme WypalanieTheme;
	public Theme MalowanieTheme;
	public Theme KolekcjaTheme;
	public Theme AukcjaTheme;
	public Theme PhotoTheme;
	
	private Color photo_color;
	
	public AudioClip AudioForrest;
	public AudioClip AudioWypalanie;
	public AudioClip AudioAukcja;
	
	Color fade_color;
	
	float FadeTime;
	
	float operation_start_time;
	Theme current_theme;
	Theme target_theme;
	Themes current_theme_type;
	Themes target_theme_type;
	bool fade_out;
	bool fade_in;
	public static ThemeControl instance;
	
	private Color light_1;
	private Color light_2;
	private Color light_ambient;
	private bool podmien_dzbanek;
	private void Awake () {
		// A second instance only logs; it still replaces instance, so the last Awake wins.
		if(instance != null)
		Debug.Log("Error:  Already an instance of a manager.  Should only be one",this);
		
		instance = this;
		podmien_dzbanek = false;
	}
	private void Start () {
		fade_out = false;
		fade_in = false;
		
		if(SaveGame.getCreateState() == 2){
			
			current_theme = MalowanieTheme;
			
		}else{
			current_theme = GniecenieTheme;
		}
		
		// The Start In Collection pref overrides the choice above.
		if(PlayerPrefs.GetInt("Start In Collection",0)==1){
			
			current_theme = KolekcjaTheme;
		}
		
		// Opens with a one-second fade-in from black lights and silent audio.
		fade_in = true;
		operation_start_time = Time.time;
		light_1 = Color.black;
		light_2 = Color.black;
		light_ambient = Color.black;
		FadeTime = 1.0f;
		target_theme = current_theme;
		
		Background.renderer.material.SetTexture("_MainTex",(Texture2D)Resources.Load("_themes/"+current_theme.BackgroundTextureName));
		WheelMaterial.SetTexture("_MainTex",(Texture2D)Resources.Load("_themes/"+current_theme.WheelTextureName));
		
		audio.volume = 0;
	}
	
	private void Update () 
	{
		if(fade_in)
		{
			// Progress is elapsed time over FadeTime, e.g. 0.5 s into a 2 s fade gives 0.25;
			// Color.Lerp clamps it at 1, so lights rest at the theme colors while fade_in stays
			// set.
			float lerp_value = (Time.time - operation_start_time) / FadeTime;
			
			Light1.color = Color.Lerp(light_1,target_theme.Color1,lerp_value);
			Light2.color = Color.Lerp(light_2,target_theme.Color2,lerp_value);
			RenderSettings.ambientLight = Color.Lerp(light_ambient,target_theme.Ambient,lerp_value);
			// Volume moves 8% of the remaining way per frame, e.g. 0 toward 1 gives 0.08, then
			// about 0.15.
			audio.volume = Mathf.Lerp(audio.volume,current_theme.SoundVolume,0.08f);
		}
		
		if(fade_out)
		{
			
			float lerp_value = (Time.time - operation_start_time) / FadeTime;
			
			Light1.color = Color.Lerp(light_1,fade_color,lerp_value);
			Light2.color = Color.Lerp(light_2,fade_color,lerp_value);
			RenderSettings.ambientLight = Color.Lerp(light_ambient,fade_color,lerp_value);
			audio.volume = Mathf.Lerp(audio.volume,0,0.08f);
			
			if(Time.time - operation_start_time >= FadeTime)
			{
				fade_out = false;
				fade_in = true;
				operation_start_time = Time.time;
				
				// Lights now sit at the fade color, and the scene's assets are swapped before the
				// fade-in begins.
				if(target_theme.BackgroundTextureName == "bkg_forest")
				{
					GameMenu.instance.burnController.NormalFX.SetActiveRecursively(true);
				}else{
					GameMenu.instance.burnController.NormalFX.SetActiveRecursively(false);
				}
			 	
				Background.renderer.material.SetTexture("_MainTex",(Texture2D)Resources.Load("_themes/"+target_theme.BackgroundTextureName));
				WheelMaterial.SetTexture("_MainTex",(Texture2D)Resources.Load("_themes/"+target_theme.WheelTextureName));
				
				
				light_1 = Light1.color;
				light_2 = Light2.color;
				light_ambient = RenderSettings.ambientLight;
				// The fade-in uses the incoming theme's FadeOutTime.
				FadeTime = target_theme.FadeOutTime;
				
				
				
				current_theme = target_theme;
				
				if(podmien_dzbanek){
					PodmienDzbanek();
					podmien_dzbanek = false;
				}
				
				// current_theme_type still holds the theme being left, so this runs when leaving
				// Wypalanie.
				if(current_theme_type == Themes.Wypalanie){
					Picker.instance.Wypal(true);
				}
				
				if(target_theme_type == Themes.Wypalanie){
					
					audio.clip = AudioWypalanie;
				}
				
				// Kolekcja and Photo set no clip, so the previous clip restarts.
				if(target_theme_type == Themes.Gniecenie || target_theme_type == Themes.Malowanie){
					
					audio.clip = AudioForrest;
				}
				if(target_theme_type == Themes.Aukcja){
					
					audio.clip = AudioAukcja;
				}
				
				audio.Play();
				
				current_theme_type = target_theme_type;
				
				
				
			}
		}
		
	}
	
	public void SwithTheme(Themes next_theme,bool podmien){
		
		fade_out = true;
		podmien_dzbanek = podmien;
		target_theme_type = next_theme;
		
		
		
		if(next_theme == Themes.Wypalanie)
			target_theme = WypalanieTheme;
		if(next_theme == Themes.Gniecenie){
			if(SaveGame.getCreateState() == 2){
			
				target_theme = MalowanieTheme;
			
			}else{
				
				target_theme = GniecenieTheme;
			}
		}
		if(next_theme == Themes.Malowanie)
			target_theme = MalowanieTheme;
		if(next_theme == Themes.Kolekcja)
			target_theme = KolekcjaTheme;
		if(next_theme == Themes.Aukcja)
			target_theme = AukcjaTheme;
		if(next_theme == Themes.Photo)
			target_theme = PhotoTheme;
		
		
		// With a zero FadeInTime on the current theme, no fade-out runs, so Update does not swap
		// textures, clip or effects for this change.
		if(current_theme.FadeInTime == 0.0f){
			fade_out = false;
			current_theme = target_theme;
		}else{
			fade_in = false;
			operation_start_time = Time.time;
			light_1 = Light1.color;
			light_2 = Light2.color;
			light_ambient = RenderSettings.ambientLight;
			
			// The fade-out uses the outgoing theme's FadeInTime and darkens toward the incoming
			// theme's FadeColor.
			FadeTime = current_theme.FadeInTime;
			fade_color = target_theme.FadeColor;
		}
		
	}
	
	public void SetBackgroundVolume(float vol){
		
		audio.volume = vol;
		
	}
	public void PodmienDzbanek(){
		//sprawdz czy coś jest wylosowane w dzbanie wyjściowym
		if(SaveGame.instance.getSheduledDzban() != -1){
			
			SaveGame.instance.LoadCollectionDzban();
		}else{
			Picker.instance.Load("TempDzban");
		}
	}
	private void OnApplicationPause(bool pause){
		
		// Plays the clip whether the app is pausing or resuming.
		audio.Play();
	}
}

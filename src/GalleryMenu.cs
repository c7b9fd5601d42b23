/*
 * Runs the gallery scene, with a control page for taking photos and a photo frame page for keeping
 * or discarding a shot; the GUI camera sits over the active page. HandleButton routes each press
 * to the handler for the current menu_state. A page change runs in steps. SwithTo plays the
 * fade-in animation and sends onWylot to the old page. onWylotEnd then fades out, moves the camera
 * and starts the new page. onWlotEnd makes the new page active and updates menu_state. Leaving
 * goes through GotoCollection, which loads the main scene.
 */
using System.IO;
using UnityEngine;

public class GalleryMenu : MonoBehaviour
{
    
    /// <summary>
    /// Set in Awake; a second copy logs an error and then replaces the first.
    /// </summary>
    public static GalleryMenu instance;
	
	public Material[] FadeMaterials;

	public float Fade;
	
	public MenuState menu_state;
	public MenuState next_menu_state;
	
	private bool menu_is_being_switched;
	
	public MenuPage ControlPage;
	public MenuPage PhotoFramePage;
	
	public MenuPage AktywneMenu;
	private MenuPage TargetMenu;
	
	public GameObject GUICameraHandler;
	public Camera GUICamera;
	
	public GameObject ExitButton;
	public GameObject PhotoAlbumButton;
	public Camera PhotoShootCamera;
	public GameObject ThePhoto;
	
	
	bool ObligatoryPhoto;
	
	public GalleryScreenFader FlashFade;
	public Camera MainCamera;
	
	[HideInInspector]
	public eMenuPages selectedPage;
    
	void Awake()
    {
		if (instance != null)
		{
			Debug.Log("Error:  Already an instance of a manager.  Should only be one", this);
		}
		
   		instance = this;
		
		menu_is_being_switched = false;
    }
	
	void Start ()
	{
		Fade =0;
		
		
		// A "Gallery Mode" of 0 forces a photo and hides the exit button, and 1 shows the photo
		// album button. The mode is then reset to 0, so it applies to this load only.
		if( PlayerPrefs.GetInt("Gallery Mode", 0) ==0)
		{
			ObligatoryPhoto = true;
			ExitButton.SetActiveRecursively(false);
		}
		
		if( PlayerPrefs.GetInt("Gallery Mode", 0) ==1)
		{
			PhotoAlbumButton.SetActiveRecursively(true);
		}
		else
		{
			PhotoAlbumButton.SetActiveRecursively(false);
		}
		
		PlayerPrefs.SetInt("Gallery Mode", 0);
		
		// On desktop players and the Windows editor the album button stays hidden whatever the
		// mode.
		if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
		{
			PhotoAlbumButton.SetActiveRecursively(false);
		}
		
		next_menu_state = ControlPage.IdentyfikatorMenu;
		TargetMenu = ControlPage;
		
		animation.Play("Gallery Fade Out");
		MoveGUICamera(TargetMenu);
		
		FlashFade.FadeOut();
	}

	void Update ()
	{
		setFade(Fade);
		
		// Escape works only while the exit button is active, so in forced-photo mode it does
		// nothing.
		if(Input.GetKeyUp (KeyCode.Escape) && ExitButton.active==true)
  		{
			HandleButton(Buttons.ExitGallery);
		}
	}
	
	void waitOver()
	{
		wait = false;
	}
	
	private Button button;
	private bool buttonPressed;
	

	public void HandleButton(Buttons button_id)
	{
		switch (menu_state)
		{
		case MenuState.GalleryControl:
		{
			HandleControlPage(button_id);
		}
		break;
		case MenuState.GalleryPhotoFrame:
		{
			HandlePhotoFrame(button_id);
		}
		break;
		}
	}	
	
	private bool wait;
	
	void HandleControlPage(Buttons button_id)
	{
		if(button_id == Buttons.ExitGallery)
		{
			FlashFade.FadeIn();
			// At 0.2 per frame the overlay reaches black in about six frames, well inside the half
			// second before GotoCollection runs.
			Invoke("GotoCollection",0.5f);
		}
		else if(button_id == Buttons.TakePhoto)
		{
			Sounds.instance.PhotoShot.Play();
			
			if(!SaveGame.instance.Demo)
			{
				GameCenterObject.instance.SubmitAchievement("LCP_E02");
			}
				
			// When the Flash passes full strength, GalleryScreenFader itself calls GotoCollection,
			// so TakePhoto leaves the gallery once the flash has faded to black.
			FlashFade.Flash();
			MakePhoto();
			
			MainCamera.enabled = false;
		}
		else if(button_id == Buttons.TakePhoto2)
		{
			Sounds.instance.PhotoShot.Play();
			
			FlashFade.Flash();
			saveToPhotoAlbum();
			
			MainCamera.enabled = false;
			
			SwithTo(PhotoFramePage,false);
		}
		else if(button_id == Buttons.ChangeBackground)
		{		
			Theme2.instance.nextTheme();
		}
	}
	
	void HandlePhotoFrame(Buttons button_id)
	{
		if(button_id == Buttons.AcceptPhoto)
		{
			FlashFade.FadeIn();
			
			GotoCollection();
		}
		else if(button_id == Buttons.DiscardPhoto)
		{
			SwithTo(ControlPage,false);
			
			MainCamera.enabled = true;
		}
	}
	
	
	public void GotoCollection()
	{
		PlayerPrefs.SetInt("Start In Collection", 1);
		
		if (Input.deviceOrientation != DeviceOrientation.Unknown)
			PlayerPrefs.SetInt("LastGoodOrientation", (int) Screen.orientation);

		iADs.instance.setVisible(false);
		
        Application.LoadLevel("main MULTIRES");
	}
	
	public void SwithTo(MenuPage next_menu, bool podmien)
	{
		menu_is_being_switched = true;
		
		next_menu_state = next_menu.IdentyfikatorMenu;
		TargetMenu = next_menu;
		
		animation.Stop();
		animation.Play("Gallery Fade In");
		
		
		// Sent down the whole hierarchy of the old page; children without the handler ignore it.
		AktywneMenu.BroadcastMessage("onWylot",SendMessageOptions.DontRequireReceiver);
	}
	
	public void onWylotEnd()
	{

		animation.Stop();
		animation.Play("Gallery Fade Out");
		MoveGUICamera(TargetMenu);
		
		AktywneMenu.BroadcastMessage("onWylotEnd",SendMessageOptions.DontRequireReceiver);
		
		TargetMenu.BroadcastMessage("onWlotStart",SendMessageOptions.DontRequireReceiver);

	}
	
	public void onWlotEnd()
	{
		
		
		AktywneMenu = TargetMenu;
		menu_is_being_switched = false;
		
		menu_state = AktywneMenu.IdentyfikatorMenu;
		
		AktywneMenu.BroadcastMessage("onWlotEnd",SendMessageOptions.DontRequireReceiver);
	}

	
	void OnDrawGizmosSelected()
	{
		if(AktywneMenu)
		{
			MoveGUICamera(AktywneMenu);
		}
	}
	
	void MoveGUICamera(MenuPage target)
	{
		Vector3 pos = GUICameraHandler.transform.position;
		pos.x = target.transform.position.x;
		
		pos.y = target.transform.position.y;
		

		GUICameraHandler.transform.position = pos;
	}

	
	public void setFade(float fade)
	{
		// Every frame, Update pushes the Fade field into the alpha of each material listed here.
		for(int m = 0; m != FadeMaterials.Length; m++)
		{
			Color col = FadeMaterials[m].GetColor("_Color");
			col.a = fade;
			FadeMaterials[m].SetColor("_Color",col);
		}
	}
	

	void MakePhoto()
	{

		// Captures a 256x256 shot, shows it on ThePhoto and writes it as "Dzban" plus the "Gallery
		// Dzban ID" value and ".png".
		RenderTexture rt = RenderTexture.GetTemporary(256, 256, 32);
		PhotoShootCamera.targetTexture = rt;
		PhotoShootCamera.Render();
		
		int SaveGameID = SaveGame.getSaveID();
		
		string PictureName = "Dzban" + PlayerPrefs.GetInt("Gallery Dzban ID").ToString() + ".png";

				
		// ReadPixels copies from the active render texture, so rt must be active before it and is
		// reset afterwards.
		RenderTexture.active = rt;
		
		Texture2D texture = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
		texture.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
		
		RenderTexture.active = null;
		
		PhotoShootCamera.targetTexture = null;
		
		ThePhoto.renderer.material.SetTexture("_MainTex", texture);
		
		RenderTexture.ReleaseTemporary(rt);
		
		
		byte[] bytes = texture.EncodeToPNG();
		
		FileStream fs = new FileStream(SaveGame.GetMasterPath() + PictureName, FileMode.Create, FileAccess.Write);
			fs.Write(bytes, 0, bytes.Length);
        fs.Close();
		bytes = null;
		
	}
	
	
	void saveToPhotoAlbum()
	{
		int picName=1;
		picName = PlayerPrefs.GetInt("PictureName",1);
		
		
		
		string PictureName = "Pottery " + picName.ToString() +".png";
		
		
		
		int maxRes = 512;
		// The width follows the screen shape at a height of 512, so a 1024x768 screen gives
		// 682x512.
		int nW = (int)(maxRes * ((float)Screen.width / (float)Screen.height));
		
		RenderTexture rt = RenderTexture.GetTemporary(nW, maxRes, 32);

		
		PhotoShootCamera.targetTexture = rt;
		PhotoShootCamera.Render();
		
		
		RenderTexture.active = rt;
			
		Texture2D texture = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);
		texture.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
		RenderTexture.active = null;
		PhotoShootCamera.targetTexture = null;
		RenderTexture.ReleaseTemporary(rt);

		byte[] bytes = texture.EncodeToPNG();
		string PicturePath = SaveGame.GetMasterPath() +  PictureName;	
		FileStream fs = new FileStream(PicturePath, FileMode.Create, FileAccess.Write);
			fs.Write(bytes, 0, bytes.Length);
        fs.Close();
			
		EtceteraAndroid.saveImageToGallery (SaveGame.GetMasterPath() +  PictureName, "Let's Create Pottery!");
		
		// The counter advances after each save, so the next shot gets a new file name.
		picName++;
		PlayerPrefs.SetInt("PictureName",picName);
		
	}
	
	
}

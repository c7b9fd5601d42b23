/*
 * Drives the game's menu flow as one scene-wide controller. Button presses arrive through
 * HandleButton, and Update turns Escape into a press; HandleButton passes each press to the
 * handler of the page named by menu_state. Handlers change pages by calling SwithTo, which blocks
 * input, picks a theme or camera move, plays "Fade In" and tells the current page to leave.
 * onWylotEnd then fades out, moves the GUI camera onto the target page and unblocks input, and
 * onWlotEnd makes the target the active page and updates menu_state. Progress that outlives a
 * page, such as the create state that decides whether Create opens modeling or painting, is kept
 * in SaveGame and PlayerPrefs.
 */
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Other objects reach the menu through the static instance field rather than by holding a
/// reference.
/// </summary>
public class GameMenu : MonoBehaviour {	

	 [HideInInspector]
	public eMenuPages selectedPage;
	
	public static GameMenu instance = null;
	public static Action onComunitySendSuccess, onComunitySendError;
	
	public Material DynamicFadeMaterial1;
	public Material[] FadeMaterials;
	/// <summary>
	/// Alpha value that setFade copies onto every material in FadeMaterials on each Update.
	/// </summary>
	public float Fade;

	
	/// <summary>
	/// Page that currently receives input; it only changes in onWlotEnd, so during a switch it
	/// still names the page being left while next_menu_state already names the destination.
	/// </summary>
	public MenuState menu_state;
	public MenuState next_menu_state;
	/// <summary>
	/// True from the start of a switch (SwithTo or DelayedStart) until onWlotEnd; while it is set,
	/// Update ignores the Escape key.
	/// </summary>
	private bool menu_is_being_switched;
	
	public MenuPage MainMenuPage;
	public MenuPage ModelingPage;
	public MenuPage PaintingPage;
	public MenuPage CollectionPage;
	public MenuPage ShopPage;
	public MenuPage YesNo;
	public MenuPage ItemsSelector;
	public MenuPage AboutPage;
	public MenuPage BurnPage;
	public MenuPage SellPage;
	public MenuPage EmailBox;
	public MenuPage PhotoPage;
	public MenuPage ComunitySendPage;
	public MenuPage PremiumContentPage;
	public MenuPage NewsPage;
	
	public OrderPreview OrderPrev;
	/// <summary>
	/// Page currently on screen; SwithTo asks it to leave, and onWlotEnd replaces it with
	/// TargetMenu.
	/// </summary>
	public MenuPage AktywneMenu;
	public CameraMoveControl CameraControl;
	/// <summary>
	/// Destination of the switch in progress, set by SwithTo or DelayedStart and read by both
	/// transition callbacks.
	/// </summary>
	private MenuPage TargetMenu;
	public GameObject GUICameraHandler;
	
	public Camera GUICamera;
	public Camera MainCamera;

	public WheelControl Globus;
	
	public CollectionPage collection_page;
	public ComunityPage community_page;
	public PremiumContentScript premium_page;
	
	/// <summary>
	/// Delay in seconds passed to Invoke before store, help, premium and leaderboard actions run.
	/// </summary>
	public float waitTime=0.3f;
	
	private bool collection_mode;
	/// <summary>
	/// Set on each switch: true when a theme change was requested, so onWylotEnd snaps the camera
	/// instead of relying on the animated Wlot or Wylot call made in SwithTo.
	/// </summary>
	private bool instant_camera_move;
	
	public string MailTopic;
	public TextAsset MailText_iPhone; 
	public TextAsset MailText_Android; 
	
	public string[] DemoTexts;
	
	/// <summary>
	/// A second instance only logs a warning and still replaces the static instance, so the most
	/// recently awakened menu wins.
	/// </summary>
	void Awake()
	{
		if (instance != null){
		    Debug.Log ("Error:  Already an instance of a manager.  Should only be one", this);
		}
		instance = this;

		menu_is_being_switched = false;
		collection_mode = false;
		instant_camera_move = false;
	}
	
	void Start() 
	{
		
		Fade = 0;
		
			Invoke("DelayedStart", 0.02f);	
	}
	/// <summary>
	/// Performs the first page entry by hand instead of through SwithTo: it sets the switch fields,
	/// plays "Fade Out" and moves the GUI camera directly, so no "Fade In" or onWylot step happens,
	/// and menu_state is only updated once onWlotEnd is called.
	/// </summary>
	private void DelayedStart() {
				// The "Start In Collection" flag makes the collection the first page;
				// SwitchToCollection reads it too, and it is cleared at the end of this method, so
				// it applies to a single start.
				if (PlayerPrefs.GetInt("Start In Collection", 0) == 1) {
			
			menu_is_being_switched = true;
			next_menu_state = CollectionPage.IdentyfikatorMenu;
			TargetMenu = CollectionPage;
			instant_camera_move = true;
			animation.Play("Fade Out");
	
			MoveGUICamera(TargetMenu);
			// With the flag still set, SwitchToCollection fills the selector and calls its
			// onWlotStart directly instead of starting a second switch.
			SwitchToCollection();
			CameraControl.WlotInstant();
			ThemeControl.instance.PodmienDzbanek();
		} else {
			menu_is_being_switched = true;
			next_menu_state = MainMenuPage.IdentyfikatorMenu;
			TargetMenu = MainMenuPage;
			animation.Play("Fade Out");
			MoveGUICamera(TargetMenu);
		}
		PlayerPrefs.SetInt("Start In Collection", 0);
	}

	public Burn burnController;

	void Update() {
		
		// Pushes the current Fade value into the alpha of the fade materials every frame.
		setFade(Fade);
		
		if (menu_state == MenuState.Collection) {
			// Only the collection page receives a per-frame ActiveUpdate message.
			CollectionPage.SendMessage("ActiveUpdate", SendMessageOptions.DontRequireReceiver);
		}
		
		// Escape becomes an UstawMnie press. The page handlers also check
		// Input.GetKeyUp(KeyCode.Escape) in the same frame, so in the shop, for example, the
		// unmatched UstawMnie id still returns to the main menu.
		if (Input.GetKeyUp(KeyCode.Escape) && !menu_is_being_switched)
			HandleButton(Buttons.UstawMnie);
	}
		
	private bool block_input;
	/// <summary>
	/// Input is dropped while block_input is set, from SwithTo until onWylotEnd; after that and
	/// until onWlotEnd, presses still reach the handler of the page being left.
	/// </summary>
	public void HandleButton(Buttons button_id) {
		if (block_input) return;
		switch(menu_state) {
		case MenuState.MainMenu:
		 HandleMainMenu(button_id); break;
		case MenuState.Shop:
		 HandleShop(button_id); break;
		case MenuState.Collection:
		 HandleCollection(button_id); break;
		case MenuState.About:
		 HandleAbout(button_id); break;
		case MenuState.Modeling:
		 HandleModeling(button_id); break;
		case MenuState.Painting:
		 HandlePainting(button_id); break;
		case MenuState.ItemsSelector:
		 HandleItemsSelector(button_id); break;
		case MenuState.Burn:
		 HandleBurning(button_id); break;
		case MenuState.Auction:
		 HandleAuction(button_id); break;
		case MenuState.OrderPreview:
		 HandleOrderPreview(button_id); break;
		case MenuState.EmailBox:
		 HandleEmailBox(button_id); break;
		case MenuState.PhotoPage:
		 HandlePhotoPage(button_id); break;
		case MenuState.PotteryPageSend:
		 HandlePotteryPageSend(button_id); break;
		case MenuState.PremiumContent:
		 HandlePremiumContentPage(button_id); break;		
		case MenuState.News:
		 HandleNewsPage(button_id); break;
		}
	}
	public void HandleNewsPage(Buttons button_id) {
      if (button_id == Buttons.MainMenu|Input.GetKeyUp(KeyCode.Escape)){	
		News.instance.GetComponent<Animation>().Play("BanerFadeOut");
		SwithTo(MainMenuPage, Themes.NIC, false);
	}
     }
	
	
	#region MainMenuPage
	/// <summary>
	/// Escape quits the application here, although the branches below are still checked in the same
	/// call.
	/// </summary>
	void HandleMainMenu(Buttons button_id) {
		if (Input.GetKeyUp(KeyCode.Escape)){	
			Application.Quit();
		}
		if (button_id == Buttons.Create){
			// The alert appears only when the saved count is already above MaxDzbaneksNo; an equal
			// count still lets a new piece start.
			if (SaveGame.instance.getSavedDzbaneksNo()>SaveGame.instance.MaxDzbaneksNo){
				MainMenuPage.SendMessage("ShowCollectionFullAlert", SendMessageOptions.DontRequireReceiver);
			}else{
				OrderPrev.UpdatePhoto();
				OrderPrev.ActivateOrder();
				// Create state 0 is promoted to 1 before the checks below, so a fresh start opens
				// modeling, while state 2, set after burning, reopens painting for the piece in
				// progress.
				if ( SaveGame.getCreateState() == 0 ){
					SaveGame.setCreateState(1);
				}
				if (  SaveGame.getCreateState() == 1 ){
					SwithTo(ModelingPage, Themes.NIC, false);
					Picker.instance.ActivateMode(ToolMode.Gniecenie);
				}
				if ( SaveGame.getCreateState() == 2 ){
					SwithTo(PaintingPage, Themes.NIC, false);
					Picker.instance.ActivateMode(ToolMode.Malowanie);
				}
			}
		}
		if (button_id == Buttons.Shop){
			OrderPrev.UpdatePhoto();
			OrderPrev.ActivateOrder();
			SwithTo(ShopPage, Themes.NIC, false);
			ShopPage.BroadcastMessage("OpenShop",SendMessageOptions.DontRequireReceiver);
			
		}

		if (button_id == Buttons.YourCollection){
			GameCenterObject.instance.checkInternet();
			SwitchToCollection();



		}
		if (button_id == Buttons.EmailBox){
			if (SaveGame.instance.AppleDemo && SaveGame.MaxMail>=6)
			{
				ShowAppleDemoAlert ();
			}
			else
			{
				EmailBox.BroadcastMessage("OpenNormal", SendMessageOptions.DontRequireReceiver);
				SwithTo(EmailBox, Themes.NIC, false);
			}
		}
		if (button_id == Buttons.About){
			SwithTo(AboutPage, Themes.NIC, false);
			TextManager.instance.setHide(true);
			Picker.instance.EnableDemoMode(true);
		}
		
		
		if (button_id == Buttons.PottryPage){
			Invoke("PottryPageAction",waitTime);
				}
		// For the China version, the flag is set and the level load is requested, and the store
		// page is still opened afterwards because the OpenURL call sits outside the if.
		if (button_id == Buttons.BuyFull) {
			PlayerPrefs.SetInt("PageUsed",1);
			// sprawdzimy czy to jest chinska wersja jesli tak trzeba przepiąć wersję na pelną
			if ( SaveGame.instance.ChinaVersion) {
				// ustawimy flage ze uzytkownik jest wersji chinskiej
				PlayerPrefs.SetInt("ChinskaPelnaWersja",1);
				Application.LoadLevel("main MULTIRES");
			}
				Application.OpenURL("market://details?id=com.example.pottery"); // android
		}

		if (button_id == Buttons.PremiumContent){
			Invoke("PremiumContentAction",waitTime);
		}
		if (button_id == Buttons.QuitGame){
			Application.Quit();
		}

		// The Apple demo shows an alert, the plain demo build does nothing, and other builds open
		// the leaderboard after waitTime.
		if (button_id == Buttons.GameCenter){
			if (SaveGame.instance.AppleDemo)
				ShowAppleDemoAlert ();
			else
			if(!SaveGame.instance.Demo)
				Invoke("ShowLeaderBoards",waitTime);
		}
		if (button_id == Buttons.GameCenter_Achievements){
			if (SaveGame.instance.AppleDemo)
				ShowAppleDemoAlert ();
			else
			if(!SaveGame.instance.Demo)
				Invoke("ShowAchievements",waitTime);
		}
		if (button_id == Buttons.News){
			News.instance.GetComponent<Animation>().Play("BanerFadeIn");
			SwithTo(NewsPage, Themes.NIC, false);
		}
	}
	
	public void ShowLeaderBoards(){
		GameCenterObject.instance.ShowLeaderBoards();
	}
	public void ShowAchievements(){
		GameCenterObject.instance.ShowAchievements();
	}
	
	
	#endregion
	#region CollectionPage
	public void EnterCollectionMode(bool mode) {
		collection_mode = mode;
	}
	#endregion
	
	/// <summary>
	/// Runs through Invoke after waitTime and does nothing when no premium_page is assigned.
	/// </summary>
	void PremiumContentAction() {
		if(premium_page) {
		premium_page.SetActive(true);
		SwithTo(PremiumContentPage,Themes.NIC,false);
		}
	}	
	
	/// <summary>
	/// PageUsed is recorded before the web page opens, as in the BuyFull branch.
	/// </summary>
	void PottryPageAction() {
		if (SaveGame.instance.AppleDemo)
			ShowAppleDemoAlert ();
		else
		{
			PlayerPrefs.SetInt("PageUsed",1);
			Application.OpenURL("http://www.ceramics-app.example");
		}
	}

	#region ShopPage
	void HandleShop(Buttons button_id) {
		if (button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)){
			OrderPrev.DeactivateOrder();
			SwithTo(MainMenuPage, Themes.NIC, false);
			ShopPage.BroadcastMessage("CloseShop",SendMessageOptions.DontRequireReceiver);
		}
		if (button_id == Buttons.Buy){
			Inventory.instance.BuySelectedItem();
		}
	}
	#endregion
	
	#region CollectionPage
	/// <summary>
	/// All input is ignored while a community login or an order send is in progress.
	/// </summary>
	void HandleCollection(Buttons button_id) {
		if (collection_page.comunity_login) return;
		if (OrderPreview.instance.sending) return;
		//--------------------------------------
		if (button_id == Buttons.FacebookFeed){
			
			// Facebook and community sharing follow the same steps and differ only in
			// community_send_mode, which the send page reads later. The selected piece's photo
			// name is stored for upload, so selection 4 gives "Dzban4", and the published counter
			// is raised as soon as the share page opens.
			if (SaveGame.instance.AppleDemo)
				ShowAppleDemoAlert ();
			else
			{
				community_page.community_send_mode = false;
				MenuSelector menu_selector = (MenuSelector)CollectionPage.GetComponentInChildren(typeof(MenuSelector));
				ComunitySendPage.SendMessage("OpenForFacebook",SendMessageOptions.DontRequireReceiver);
				
								PlayerPrefs.SetString("UploadWallPhotoName", "Dzban"+menu_selector.getSelectionID()+"");
				Facebook.instance.Login();
				SwithTo(ComunitySendPage, Themes.NIC, false);
				OrderPrev.DeactivateOrder();
			
				SaveGame.PublishedDzbaneksNo++;
			//GameCenter Call LeaderBoards
				if (!SaveGame.instance.Demo) {
					GameCenterObject.instance.SubmitHighscore("id.lcp.SharedTotal",SaveGame.PublishedDzbaneksNo);	
					GameCenterObject.instance.SubmitAchievement("LCP_S03");	
				}
			}
			
		}
		
		//--------------------------------------

		if (button_id == Buttons.Comunity){
			if (SaveGame.instance.AppleDemo)
			ShowAppleDemoAlert ();
			else
			{
				community_page.community_send_mode = true;
				MenuSelector menu_selector = (MenuSelector)CollectionPage.GetComponentInChildren(typeof(MenuSelector));
				ComunitySendPage.SendMessage("OpenForFacebook",SendMessageOptions.DontRequireReceiver);
				
				PlayerPrefs.SetString("UploadWallPhotoName", "Dzban"+menu_selector.getSelectionID()+"");
				Facebook.instance.Login();
				SwithTo(ComunitySendPage, Themes.NIC, false);
				OrderPrev.DeactivateOrder();
			
				SaveGame.PublishedDzbaneksNo++;
			//GameCenter Call LeaderBoards
				if (!SaveGame.instance.Demo) {
					GameCenterObject.instance.SubmitHighscore("id.lcp.SharedTotal",SaveGame.PublishedDzbaneksNo);	
					GameCenterObject.instance.SubmitAchievement("LCP_S03");	
				}
			}							
		}
		
		if (button_id == Buttons.Gallery){
			OrderPrev.DeactivateOrder();
			PlayerPrefs.SetInt("Gallery Mode",1);
			SwithTo(PhotoPage, Themes.Photo, false);
		}
		// The Gniecenie theme with podmien true makes SwithTo mark the camera move as instant, and
		// -1 replaces any collection piece scheduled for loading.
		if (button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)){
			SwithTo(MainMenuPage, Themes.Gniecenie, true);
			SaveGame.instance.SheduleLoadCollectionDzban(-1);
			OrderPrev.DeactivateOrder();
			SaveGame.PaintedDzbaneksNo = 1;
		}
		if (button_id == Buttons.Auction){
			Sounds.instance.Sell.Play();
			SwithTo(SellPage, Themes.Aukcja, false);
			SellPage.BroadcastMessage("EnterAuction",false, SendMessageOptions.DontRequireReceiver);
			OrderPrev.DeactivateOrder();
		}
		if (button_id == Buttons.SellOrdered){
			OrderPrev.SendOrder();
		}
		
		//--------------------------------------
		if (button_id == Buttons.Email){
			if (SaveGame.instance.AppleDemo)
				ShowAppleDemoAlert ();
			else
			{
				// UPLOAD PHOTO	
				MenuSelector menu_selector = (MenuSelector)CollectionPage.GetComponentInChildren(typeof(MenuSelector));
				// Unlike the sharing branches, email submits only the highscore and not the
				// LCP_S03 achievement.
				SaveGame.PublishedDzbaneksNo++;;
				if (!SaveGame.instance.Demo) {
				//GameCenter Call LeaderBoards
				GameCenterObject.instance.SubmitHighscore("id.lcp.SharedTotal",SaveGame.PublishedDzbaneksNo);	
				}
				
				// The upload runs as a coroutine, so this handler returns before the file is sent.
				StartCoroutine(UploadMailPhoto(("Dzban"+menu_selector.getSelectionID()+"")));
			}
		}
		
		//--------------------------------------
		
		
	}
		
	#endregion
	
	#region Email
	/// <summary>
	/// Reads the saved PNG of a collection piece and posts it as multipart form data. Once the
	/// request completes, it opens the Android email composer with a message that points at the
	/// uploaded file. The upload name is a fresh GUID and the folder field is the current date
	/// formatted as yyyyMMdd, so the mail's link part is that folder, a slash and the GUID.
	/// </summary>
	IEnumerator UploadMailPhoto(string file_name) {
		string imagePath = SaveGame.GetMasterPath()+""+file_name+".png";

			// read file into a byte array
		byte[] bytess = new byte[1];
	    if(File.Exists(imagePath))
		{
	        FileStream fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
	        long length=fs.Length;
	 
	        // initialize the bytes array with the size of the file (in bytes)
	        bytess = new byte[length];

	        // read the file in
	        
	        long numBytesRead = fs.Read(bytess, 0, (int) fs.Length);
	        fs.Close();
	    }
		

		PNG.correctCRCsInPNG(bytess);

        String name=System.Guid.NewGuid().ToString();
		
		DateTime now = System.DateTime.Now;
		string mypath = String.Format("{0:yyyyMMdd}", now);
		
        WWWForm form = new WWWForm();
        form.AddField("mypath", mypath);
		form.AddBinaryData("fileUpload", bytess, name, "image/png");

        // upload to the web server using post
		string url = "http://www.ceramics-app.example/PotteryCodersStuff/uploadLite.php";
		
        WWW w = new WWW(url, form);
        // Yielding on the WWW request suspends the coroutine until the post finishes.
        yield return w;
        
		PlayerPrefs.SetString("MailImage",file_name+".png");
			
			// The {0} placeholder in MailText_Android receives the folder and GUID.
			string maill =  String.Format(MailText_Android.text, mypath + "/" + name);
			EtceteraAndroid.showEmailComposer(string.Empty,MailTopic,maill,false);

	}
	#endregion
	#region ModelingPage
	/// <summary>
	/// Saves the piece through Picker before switching away and turning the tools off.
	/// </summary>
	void HandleModeling(Buttons button_id) {
		if (button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)){
			Picker.instance.Save();
			SwithTo(MainMenuPage, Themes.NIC, false);

			Picker.instance.ActivateMode(ToolMode.None);
			ModelingPage.BroadcastMessage("HidePhoto",SendMessageOptions.DontRequireReceiver);
			OrderPrev.DeactivateOrder();
		}
		if (button_id == Buttons.Reset){
			Picker.instance.Reset(false);
		}
		// The burn theme is switched directly and SwithTo receives NIC, so the page change uses
		// the animated Wlot or Wylot camera move rather than the instant one.
		if (button_id == Buttons.Burn){
			ThemeControl.instance.SwithTheme(Themes.Wypalanie, false);
			SwithTo(BurnPage, Themes.NIC, false);
			Picker.instance.ActivateMode(ToolMode.Wypalanie);
			Picker.instance.LosujBumpa();
			BurnPage.BroadcastMessage("StartBurning",SendMessageOptions.DontRequireReceiver);
			OrderPrev.DeactivateOrder();
		}
		//--------------------------------------
		if (button_id == Buttons.GlinkaSelector){
			// Opens the shared item selector for clay. It is wired to BrushSelectorPage's category
			// and item selectors, filled with clay entries and preselected with the saved
			// glinka_id, and malowanie_mode Material makes HandleItemsSelector return to modeling.
			if (SaveGame.instance.AppleDemo)
				ShowAppleDemoAlert ();
			else
			{
				SwithTo(ItemsSelector, Themes.NIC, false);
				BrushSelectorPage brush_selector = (BrushSelectorPage)ItemsSelector.GetComponent(typeof(BrushSelectorPage));
				Inventory.instance.SetSelectors(brush_selector.CategorySelector, brush_selector.BrushSelector);
				Inventory.instance.FillGlinkiSelector();
				brush_selector.BrushSelector.ManualItemSelect(Picker.instance.getSave().glinka_id);
				Picker.instance.malowanie_mode = MalowanieMode.Material;
			}										
		}
		//--------------------------------------
	}
	#endregion
	#region PaintingPage
	
	/// <summary>
	/// Finishes the piece, leaves with a save, resets, or opens the item selector in one of three
	/// malowanie modes, each of which leads back here through HandleItemsSelector.
	/// </summary>
	void HandlePainting(Buttons button_id) {
		if (button_id == Buttons.Ready){

			DzbanekIsReady();

		}
		if (button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)){
			//save
			Picker.instance.Save();
			SwithTo(MainMenuPage, Themes.NIC, false);

			Picker.instance.ActivateMode(ToolMode.None);
			OrderPrev.DeactivateOrder();
		}
		
		//--------------------------------------
		if (button_id == Buttons.Reset){
			Picker.instance.Reset(false);
		}
		//--------------------------------------
		
		if (button_id == Buttons.BrushesSelector){
			// Patterns also fill the category selector; the colors and ornaments branches below do
			// not.
			SwithTo(ItemsSelector, Themes.NIC, false);
			BrushSelectorPage brush_selector = (BrushSelectorPage)ItemsSelector.GetComponent(typeof(BrushSelectorPage));
			Inventory.instance.SetSelectors(brush_selector.CategorySelector, brush_selector.BrushSelector);
			Inventory.instance.PaintingFillCategorySelector();
			Inventory.instance.FillWzorkiSelector();
			Picker.instance.malowanie_mode = MalowanieMode.Wzorki;
		}	
		
		if (button_id == Buttons.ColorsSelector){
			SwithTo(ItemsSelector, Themes.NIC, false);
			BrushSelectorPage brush_selector = (BrushSelectorPage)ItemsSelector.GetComponent(typeof(BrushSelectorPage));
			Inventory.instance.SetSelectors(brush_selector.CategorySelector, brush_selector.BrushSelector);
			Inventory.instance.FillColorsSelector();
			Picker.instance.malowanie_mode = MalowanieMode.Farby;
		}								
		//--------------------------------------
		if (button_id == Buttons.OrnametSelector){
			if (SaveGame.instance.AppleDemo)
				ShowAppleDemoAlert ();
			else
			{
				SwithTo(ItemsSelector, Themes.NIC, false);
				BrushSelectorPage brush_selector = (BrushSelectorPage)ItemsSelector.GetComponent(typeof(BrushSelectorPage));
				Inventory.instance.SetSelectors(brush_selector.CategorySelector, brush_selector.BrushSelector);
				Inventory.instance.FillOrnamentsSelector();
				Picker.instance.malowanie_mode = MalowanieMode.Uszy;
				brush_selector.BrushSelector.ManualItemSelect(Picker.instance.getSave().ornament_id);
			}								
		}	
		//--------------------------------------
	}	
	#endregion
	/// <summary>
	/// After a sale, the sold text's audio is stopped. With no saved pieces left the player returns
	/// to the main menu; otherwise the collection selector is refilled and the scheduled piece is
	/// selected before switching back.
	/// </summary>
	public void HandleAuction(Buttons button_id) {
		if (button_id == Buttons.SellDone){
			Sounds.instance.Sold.Play();
			Sell sell_scen = (Sell)SellPage.GetComponent(typeof(Sell));
			AudioSource sold_audio = (AudioSource)sell_scen.SoldText.GetComponent(typeof(AudioSource));
			sold_audio.Stop();
			if (SaveGame.instance.getSavedDzbaneksNo() == 0) {
				SwithTo(MainMenuPage, Themes.Gniecenie, true);
			} else {
				MenuSelector menu_selector = (MenuSelector)CollectionPage.GetComponentInChildren(typeof(MenuSelector));
				SaveGame.instance.FillCollectionSelector(menu_selector);
				//ustawiamy ostatni edytowany
				menu_selector.manualSelectCollectionItem(SaveGame.instance.getSheduledDzban());
				SwithTo(CollectionPage, Themes.Kolekcja, true);
				
			}
		}
	}			

	#region ItemSelector
	/// <summary>
	/// The three painting modes return to painting only on Create and reset malowanie_mode to None.
	/// In any other mode (Material from the clay selector, or None), every button, Undo included,
	/// sends the player back to modeling. Undo then acts only for patterns and colors; in Farby
	/// mode, for example, it calls UndoFarbe and stays on the selector.
	/// </summary>
	void HandleItemsSelector(Buttons button_id){
		
		// trza powrócić do poprzedniego panelu
		//--------------------------------------
		if (Picker.instance.malowanie_mode == MalowanieMode.Wzorki
			|| Picker.instance.malowanie_mode == MalowanieMode.Farby
			|| Picker.instance.malowanie_mode == MalowanieMode.Uszy) {
			if (button_id == Buttons.Create){
				SwithTo(PaintingPage, Themes.NIC, false);
				Picker.instance.malowanie_mode = MalowanieMode.None;
			}
		} else {
			SwithTo(ModelingPage, Themes.NIC, false);
		}
		//--------------------------------------
		if (button_id == Buttons.Undo){
			if (Picker.instance.malowanie_mode == MalowanieMode.Wzorki) {
				Picker.instance.UndoWzorek();
			} 
			if (Picker.instance.malowanie_mode == MalowanieMode.Farby) {
				Picker.instance.UndoFarbe();
			} 
		}
		
	}
	#endregion
	
	#region AboutPage
	/// <summary>
	/// Leaving turns off the Picker demo mode that opening About switched on.
	/// </summary>
	void HandleAbout(Buttons button_id) {
		if (button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape)){
			SwithTo(MainMenuPage, Themes.NIC, false);
			Picker.instance.EnableDemoMode(false);
		}
		//--------------------------------------	
		if (button_id == Buttons.OnlineHelp){
			Invoke("OnlineHelpAction",waitTime);
				}
		//--------------------------------------
		if (button_id == Buttons.MoreGames){
			Invoke("MoreGamesAction",waitTime);
		}
		//--------------------------------------
		if (button_id == Buttons.AdresWWW){
			Application.OpenURL("http://www.studio.example");
		}
		//--------------------------------------
		if (button_id == Buttons.LanguageMenuButton){
			TextManager.instance.toggle();
		}
		if (button_id == Buttons.LanguageButton1){
			TextManager.instance.buttonClick(1);
		}
		if (button_id == Buttons.LanguageButton2){
			TextManager.instance.buttonClick(2);
		}
		if (button_id == Buttons.LanguageButton3){
			TextManager.instance.buttonClick(3);
		}		
		if (button_id == Buttons.LanguageButton4){
			TextManager.instance.buttonClick(4);
		}
		if (button_id == Buttons.LanguageButton5){
			TextManager.instance.buttonClick(5);
		}
		if (button_id == Buttons.LanguageButton6){
			TextManager.instance.buttonClick(6);
		}
		if (button_id == Buttons.LanguageButton7){
			TextManager.instance.buttonClick(7);
		}		
		if (button_id == Buttons.LanguageButton8){
			TextManager.instance.buttonClick(8);
		}
	}
	
	/// <summary>
	/// Runs through Invoke after waitTime.
	/// </summary>
	void OnlineHelpAction() {
		if (SaveGame.instance.AppleDemo)
			ShowAppleDemoAlert ();
		else
			Application.OpenURL("http://www.studio.example/Pottery/onlinehelp/");
	}	
	
	/// <summary>
	/// Picks the link by build. The Apple demo shows only an alert, the plain demo and non-Amazon
	/// full builds open the studio page, and Amazon full builds open the Amazon store listing. The
	/// LCP_S02 achievement is sent for every non-demo build after the link opens.
	/// </summary>
	void MoreGamesAction() {
		
			if (SaveGame.instance.AppleDemo)
				ShowAppleDemoAlert ();
			else
			{

				if (SaveGame.instance.Demo) {
					Application.OpenURL("http://www.studio.example/MoreGames");
				} else {
					if (SaveGame.instance.AmazonStore) {
						Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.example.pottery&showAll=1");
					} else {
						Application.OpenURL("http://www.studio.example/MoreGames");
					}
				}




				if (!SaveGame.instance.Demo) {
					//achievement
					GameCenterObject.instance.SubmitAchievement("LCP_S02");	
				}
			} 
	}
	#endregion
	
	/// <summary>
	/// After burning, a piece goes to painting only when at least one of the paint, pattern or
	/// ornament counters is non-zero, and create state 2 makes a later Create reopen painting; with
	/// all three at zero the piece is finished directly.
	/// </summary>
	public void HandleBurning(Buttons button_id) {
		if (button_id == Buttons.BurnDone){
			if (SaveGame.FarbyNo != 0 || SaveGame.WzorkiNo != 0 || SaveGame.OrnamentsNo !=0)
			{
			SwithTo(PaintingPage, Themes.Malowanie, false);
			SaveGame.setCreateState(2);
			Picker.instance.ActivateMode(ToolMode.Malowanie);
			OrderPrev.ActivateOrder();
				} else {
			// bez malowania zleceniem jest samo glinienia
				DzbanekIsReady();
				}
		}
	}

	/// <summary>
	/// Returns to the page that matches the create state; state 0 leaves the preview where it is.
	/// </summary>
	public void HandleOrderPreview(Buttons button_id){
		if (button_id == Buttons.Back) {
			if ( SaveGame.getCreateState() == 1 ){
				SwithTo(ModelingPage, Themes.NIC, false);
			}
			if ( SaveGame.getCreateState() == 2 ){
				SwithTo(PaintingPage, Themes.NIC, false);
			}
		}
	}
	
	/// <summary>
	/// The early return keeps MainMenu and Escape from being tested against the remaining mail
	/// buttons.
	/// </summary>
	public void HandleEmailBox(Buttons button_id) {
		
		if (button_id == Buttons.MainMenu || Input.GetKeyUp(KeyCode.Escape))
		{
			SwithTo(MainMenuPage, Themes.NIC, false);
			return;
		}
		
			if (button_id == Buttons.NextMail)
		{
			
			EmailBox.BroadcastMessage("NextMail", SendMessageOptions.DontRequireReceiver);
		}	
			if (button_id == Buttons.PrevMail)
		{
			
			EmailBox.BroadcastMessage("PrevMail", SendMessageOptions.DontRequireReceiver);
		}
	
			if (button_id == Buttons.Yes)
		{
			EmailBox.BroadcastMessage("SendOrder", SendMessageOptions.DontRequireReceiver);
		}
		
			// Declining returns to the collection and also starts the animated camera move into
			// the piece.
			if (button_id == Buttons.No)
		{
			SwitchToCollection();
			CameraControl.Wlot();
		}
	}
	
	
	/// <summary>
	/// Yes, No, SwitchUser and Escape all end in the collection; Yes first asks the send page to
	/// post, and SwitchUser first logs out of Facebook.
	/// </summary>
	public void HandlePotteryPageSend(Buttons button_id) {
		
			if (button_id == Buttons.Yes)
		{
			ComunitySendPage.SendMessage("SendToComunity", SendMessageOptions.DontRequireReceiver);
			
			
			SwitchToCollection();
			
		}
		
			if (button_id == Buttons.No)
		{
			
			
			SwitchToCollection();
		}
							
			if (button_id == Buttons.SwitchUser)
		{
			Facebook.instance.Logout();
			SwitchToCollection();
		}
		
		if(UnityEngine.Input.GetKeyUp(KeyCode.Escape))
		{
			SwitchToCollection();
		}
	}
							
	void HandlePhotoPage(Buttons button_id) {
	}
	
	/// <summary>
	/// Any button on this page closes it and returns to the main menu.
	/// </summary>
	public void HandlePremiumContentPage(Buttons button_id) {
		if(premium_page) {
			premium_page.SetActive(false);
		}
		SwithTo(MainMenuPage, Themes.NIC, false);
	}
	
	/// <summary>
	/// Submits the all-black and three-colors achievements for non-demo builds, then shows the
	/// finished piece on the photo page with the tools off.
	/// </summary>
	public void DzbanekIsReady() {
		if (Picker.instance.isWholeBlack() && !SaveGame.instance.Demo) {
			GameCenterObject.instance.SubmitAchievement("LCP_S05");		
		}
		if (Picker.instance.used3DifferentColors && !SaveGame.instance.Demo) {
			GameCenterObject.instance.SubmitAchievement("LCP_E03");		
		}
		
		
		
		SwithTo(PhotoPage, Themes.Photo, false);
		Picker.instance.ActivateMode(ToolMode.None);
		OrderPrev.DeactivateOrder();
	}
	
	/// <summary>
	/// With at least one saved piece, it fills the collection selector, selects the last edited
	/// save, schedules that piece for loading and hands the selector to OrderPreview; with none it
	/// falls back to the main menu. During a collection start, DelayedStart is already entering the
	/// page, so only the selector's onWlotStart is called.
	/// </summary>
	public void SwitchToCollection() {
		if (SaveGame.instance.getSavedDzbaneksNo()>0){
			OrderPrev.UpdatePhoto();
			EnterCollectionMode(true);
			burnController.NormalFX.SetActiveRecursively(false);
			MenuSelector menu_selector = (MenuSelector)CollectionPage.GetComponentInChildren(typeof(MenuSelector));
			SaveGame.instance.FillCollectionSelector(menu_selector);
			menu_selector.manualSelectCollectionItem(SaveGame.getLastEditedSaveID());
			SaveGame.instance.SheduleLoadCollectionDzban(menu_selector.getSelectionID());
			OrderPreview.instance.SetCollectionSelector(menu_selector);
			if (PlayerPrefs.GetInt("Start In Collection", 0) != 1) {
				SwithTo(CollectionPage,Themes.Kolekcja, true);
			} else {
				menu_selector.onWlotStart();
			}
			
		} else {
			SwithTo(MainMenuPage, Themes.Gniecenie, true);
		}
	}
	
	/// <summary>
	/// Begins a page switch; next_menu becomes active only after onWylotEnd and then onWlotEnd
	/// arrive. A theme other than NIC lets ThemeControl do the change with podmien and marks the
	/// camera move instant. NIC moves the camera now instead, with Wlot when the target has
	/// DzbanekCentrum set or Wylot otherwise.
	/// </summary>
	public void SwithTo(MenuPage next_menu, Themes next_theme, bool podmien) {
		block_input = true;

		next_menu.BroadcastMessage("resetSliderPos", SendMessageOptions.DontRequireReceiver);
		iADs.instance.showOnPage(next_menu.IdentyfikatorMenu);
		menu_is_being_switched = true;
		next_menu_state = next_menu.IdentyfikatorMenu;
		if (next_theme != Themes.NIC) {
			instant_camera_move = true;
			ThemeControl.instance.SwithTheme(next_theme, podmien);
		} else {
			instant_camera_move = false;
			if (next_menu.DzbanekCentrum) CameraControl.Wlot(); else
				CameraControl.Wylot();
		}
		// The globe stays active only on the main, collection and painting pages.
		if (next_menu == MainMenuPage || next_menu == CollectionPage || next_menu == PaintingPage) {
			Globus.gameObject.SetActiveRecursively(true);
		} else {
			Globus.gameObject.SetActiveRecursively(false);
		}
		
		TargetMenu = next_menu;
		
		// Stopping first makes "Fade In" restart even if a fade is still playing.
		animation.Stop();
		animation.Play("Fade In");

		// The page being left receives onWylot to play its exit.
		AktywneMenu.BroadcastMessage("onWylot", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Second step of a switch, once the old page has left: fades back out, moves the GUI camera
	/// over the target, notifies both pages, snaps the camera if SwithTo marked the move instant,
	/// and reopens input.
	/// </summary>
	public void onWylotEnd() {
		animation.Stop();
		animation.Play("Fade Out");
		MoveGUICamera(TargetMenu);
		
		AktywneMenu.BroadcastMessage("onWylotEnd", SendMessageOptions.DontRequireReceiver);
		TargetMenu.BroadcastMessage("onWlotStart", SendMessageOptions.DontRequireReceiver);
		
		if (instant_camera_move) {
			if (TargetMenu.DzbanekCentrum) CameraControl.WlotInstant(); else
    			CameraControl.WylotInstant();
		}
		block_input = false;
	}
	
	/// <summary>
	/// Last step of a switch: the target becomes the active page and menu_state follows it, so
	/// HandleButton now reaches the new page's handler and Update handles Escape again.
	/// </summary>
	public void onWlotEnd() {
		AktywneMenu = TargetMenu;
		menu_is_being_switched = false;
		menu_state = AktywneMenu.IdentyfikatorMenu;
		AktywneMenu.BroadcastMessage("onWlotEnd", SendMessageOptions.DontRequireReceiver);
	}
	
	public void setFade(float fade) {
		// The loop visits every material, and an empty array leaves it with nothing to do.
		for (int i = 0; i!=FadeMaterials.Length; i++) {
			Color current_color = FadeMaterials[i].GetColor("_Color");
			current_color.a = fade;
			FadeMaterials[i].SetColor("_Color", current_color);
		}
	}
	
	/// <summary>
	/// In the editor, selecting the object snaps the GUI camera onto the active page.
	/// </summary>
	void OnDrawGizmosSelected() {
		if (AktywneMenu) {
			MoveGUICamera(AktywneMenu);
		}
	}
	
	/// <summary>
	/// Copies only x and y from the page and keeps the handler's own z.
	/// </summary>
	private void MoveGUICamera(MenuPage target) {
		Vector3 buffer_pos = GUICameraHandler.transform.position;
		buffer_pos.x = target.transform.position.x;
		buffer_pos.y = target.transform.position.y;
		GUICameraHandler.transform.position = buffer_pos;
		
	}
	/// <summary>
	/// Picks the alert text by the selected language's enum value, which has to index
	/// AppleDemoAlertTexts in the same order.
	/// </summary>
	public void ShowAppleDemoAlert(){
		int index = (int)TextManager.instance.selectedLanguage;
		// The resume that closing the alert brings does not restart the demo (Picker.OnApplicationPause).
		PlayerPrefs.SetString("isAlertPause", "alert");
		EtceteraAndroid.showAlert("Demo", AppleDemoAlertTexts[index], "OK");
	}

	// By LanguageID.
	static readonly string[] AppleDemoAlertTexts = {
		"This is not available in the demo. Get the full version of the game to unlock it.",
		"Ceci n'est pas disponible dans la démo. Procurez-vous la version complète du jeu pour le débloquer.",
		"Dies ist in der Demo nicht verfügbar. Hol dir die Vollversion des Spiels, um es freizuschalten.",
		"Non è disponibile nella demo. Prendi la versione completa del gioco per sbloccarlo.",
		"No está disponible en la demo. Consigue la versión completa del juego para desbloquearlo.",
		"これは体験版では利用できません。製品版を入手してロックを解除してください。",
		"试玩版中不可用。请获取完整版游戏以解锁。",
		"데모 버전에서는 사용할 수 없습니다. 정식 버전을 받아 잠금을 해제하세요.",
		"Dit is niet beschikbaar in de demo. Haal de volledige versie van het spel om het te ontgrendelen.",
		"To nie jest dostępne w wersji demo. Kup pełną wersję gry, aby to odblokować.",
		"هذا غير متاح في النسخة التجريبية. احصل على النسخة الكاملة من اللعبة لفتحه.",
	};
}

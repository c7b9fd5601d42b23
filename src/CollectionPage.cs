/*
 * Drives the collection page's buttons each frame. It hides the sell, mail, menu, share and photo
 * buttons when there is no collection item or an order is being sent, and otherwise shows them.
 * Mail is gated on emailAvailable, and share on platform, demo mode and GameCenterObject's
 * internet reachability. A collection-full state, set when SaveGame holds more than MaxDzbaneksNo
 * items, pulses the sell button and swaps the Create button's text until the count drops back.
 * onWlotEnd recomputes that state, starts order sending, and shows a tutorial or submits an
 * achievement from the save counts.
 */
using UnityEngine;
using System.Xml.Serialization;


public class CollectionPage : MonoBehaviour {

	
	public GameObject SellButton;
	public GameObject MenuButton;
	public GameObject PhotoButton;
	public GameObject Tutorial;
	public GameObject TutorialText;
	public GameObject MailButton;
	public GameObject ShareButton;
	public TextSettings CreateButton;
	
	
	[HideInInspector] public bool comunity_login;

	public bool emailAvailable;
	
	FastGUITextureC sell_button;
	
	bool enable_sharing = true;
	
	bool is_collection_full;
	
	// Use this for initialization
	void Start () {
		emailAvailable = true;
		comunity_login = false;
		
		// Sharing is turned off on desktop players and the Windows editor; Update then never
		// activates the share button.
		if(Application.platform == RuntimePlatform.OSXPlayer ||
		   Application.platform == RuntimePlatform.WindowsPlayer ||
		   Application.platform == RuntimePlatform.WindowsEditor) {
			enable_sharing = false;	
		}
		
		sell_button = (FastGUITextureC)SellButton.GetComponent(typeof(FastGUITextureC));
		
		// Full means strictly more than MaxDzbaneksNo; a count equal to the maximum still counts
		// as not full.
		if(SaveGame.instance.getSavedDzbaneksNo() > SaveGame.instance.MaxDzbaneksNo) {
			is_collection_full = true;
			CreateButton.setNewTextID("ID_COLLECTION_FULL");
		} else {
			is_collection_full = false;
			CreateButton.setOriginalTextID();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
		
		if(is_collection_full) {
			// sin(t*6)/2+0.5 swings between 0 and 1 about once every 1.05 seconds.
			sell_button.UpdateColors( (Mathf.Sin(Time.time*6)/2+0.5f));
			if(SaveGame.instance.getSavedDzbaneksNo() <= SaveGame.instance.MaxDzbaneksNo) {
				sell_button.UpdateColors(1);
				is_collection_full = false;
				CreateButton.setOriginalTextID();
			}
		}
		
		
		
		
		// Returning early skips the email and share checks, so while the buttons are hidden
		// nothing below can show one again.
		if(Inventory.instance.getCollectionItem() == null || OrderPreview.instance.sending) {
			SellButton.BroadcastMessage("resetSliderPos",SendMessageOptions.DontRequireReceiver);
			if(SellButton.active) SellButton.SetActiveRecursively(false);
			if(MailButton.active) MailButton.SetActiveRecursively(false);
			if(MenuButton.active) MenuButton.SetActiveRecursively(false);
			ShareButton.BroadcastMessage("resetSliderPos",SendMessageOptions.DontRequireReceiver);
			if(ShareButton.active) ShareButton.SetActiveRecursively(false);
			if(PhotoButton.active) PhotoButton.SetActiveRecursively(false);
			return;
		} else {
			// Share is left out here because it has its own connectivity rule below; the active
			// checks avoid a recursive activation every frame.
			if(!SellButton.active) SellButton.SetActiveRecursively(true);
			if(!MailButton.active) MailButton.SetActiveRecursively(true);
			if(!MenuButton.active) MenuButton.SetActiveRecursively(true);
			if(!PhotoButton.active) PhotoButton.SetActiveRecursively(true);
		}
		
		
		if(!emailAvailable) {
			if(MailButton.active) MailButton.SetActiveRecursively(false);
		}
		
		if(enable_sharing && !SaveGame.instance.Demo) {
			if(GameCenterObject.instance.internetReachability) {
					if(!ShareButton.active) ShareButton.SetActiveRecursively(true);
			} else {
				if(ShareButton.active) {
					ShareButton.BroadcastMessage("ToggleHideNow",SendMessageOptions.DontRequireReceiver);
					ShareButton.SetActiveRecursively(false);
				}
			}
		}
		
	}
	
	void ActiveUpdate() {
	}
	
	void onWylot() {
		if(Tutorial) {
			Tutorial.animation.Stop();
			Tutorial.SetActiveRecursively(false);
		}
		if(TutorialText) {
			TutorialText.SetActiveRecursively(false);
			TutorialText.animation.Stop();
		}
	}
	
	void onWlotEnd() {
		GameMenu.instance.OrderPrev.ActivateSendOrder();
			
		if(SaveGame.PublishedDzbaneksNo==0 && SaveGame.TotalDzbaneksNo>2) {
			if(Tutorial) {
				Tutorial.SetActiveRecursively(true);
				TutorialText.SetActiveRecursively(true);
				Tutorial.animation.Stop();
				TutorialText.animation.Stop();
				Tutorial.animation.Play();
				TutorialText.animation.Play();
			}
			
		} else {
			if(Tutorial) {
				Tutorial.SetActiveRecursively(false);
				TutorialText.SetActiveRecursively(false);
			} 
		}
		
		// Uses >= so reaching exactly the maximum already earns the achievement, one item before
		// the collection counts as full.
		if(SaveGame.instance.getSavedDzbaneksNo() >= SaveGame.instance.MaxDzbaneksNo && !SaveGame.instance.Demo) {
			GameCenterObject.instance.SubmitAchievement("LCP_S01");
		}
		
		
	
		
		if(SaveGame.instance.getSavedDzbaneksNo() > SaveGame.instance.MaxDzbaneksNo) {
			is_collection_full = true;
			CreateButton.setNewTextID("ID_COLLECTION_FULL");
		} else {
			is_collection_full = false;
			CreateButton.setOriginalTextID();
		}
	}
	
	
}

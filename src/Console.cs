/*
 * Provides an in-game debug console drawn with Unity's immediate-mode GUI. While closed it shows
 * only a "Console" button. Once opened it draws a full-screen panel whose buttons wipe or edit
 * saved preferences, unlock inventory entries and mails, set the quest index, restore store
 * purchases, toggle internet reachability and the ad banner, and submit or reset Game Center
 * achievements. The static instance set in Awake lets other code reach the console, for example
 * through setProductInfo, which fills the product text shown on the right of the panel. On quit,
 * every inventory entry and the mailbox are reset.
 */
using UnityEngine;

public class Console : MonoBehaviour
{
	/// <summary>
	/// Set by the Console button and cleared by Exit Console; OnGUI draws the panel only while it
	/// is true.
	/// </summary>
	private bool mActive=false;

	public bool mUnlockedQuests;
	
	public static Console instance;
	
	public GameCenterObject gamecenter;
	public Theme2 theme;
	
	private string stringToEdit=" ";
	
	private int highscore;
	
	private bool fillHackPoints;
	
	public bool GCAchSending=true;
	
	public string productInfo;
	/// <summary>
	/// Each Awake overwrites instance, so if a scene has several consoles, the last one to wake is
	/// the one reachable.
	/// </summary>
	void Awake()
	{
		instance=this;
	}
	
	void SwitchToCollection()
	{
		Facebook.instance.CloseLoggingDialog();
		GameMenu.instance.SwitchToCollection();
	}
	
	/// <summary>
	/// OnGUI can run several times a frame, but GUI.Button returns true only in the call that
	/// handles the click, so each action fires once per click.
	/// </summary>
	void OnGUI()
    {           
        if (mActive)
        {
			// Shows the screen size and Platform's picked aspect, for example "r: 1136x640 0.56".
			// It is drawn as a button only to get a framed label, and its result is ignored.
			string result="r: "+Screen.width+"x"+Screen.height+" "+Platform.PickedAspect;
			GUI.Button(new Rect(0,0,200,20),result);
			
			GUI.Box (new Rect(0,0,5000,5000), "-- Console --");
            if(GUI.Button(new Rect(0,20,110,30),"Exit Console"))
            {
                mActive = false;
            }
			
			
			if(GUI.Button(new Rect(0,60,110,30),"Delete Save"))
			{
				// Removes every PlayerPrefs key, including the Kapucha value set by the next
				// button.
				PlayerPrefs.DeleteAll();
			}
			if(GUI.Button(new Rect(0,100,110,30),"100000$"))
			{
				PlayerPrefs.SetInt("Kapucha",100000);
			}
			if(GUI.Button(new Rect(0,140,110,30),"Unlock All"))
			{
				// Sets Unlocked on each entry of every category, then unlocks mails by index from
				// 0 to getMailsNo()-1. This changes the objects in memory; nothing here saves
				// them.
				Inventory inv=(Inventory)GameObject.Find("Inventory").GetComponent(typeof(Inventory));
				if(inv!=null)
				{
					for(int k=0;k<inv.Kategorie.Length;k++)
					{
						WzorekCategory cat=inv.Kategorie[k];
						for(int i=0;i<cat.Lista.Length;i++)
						{
							Materialy mat=cat.Lista[i];
							mat.Unlocked=true;
						}
					}
					
					for(int i=0;i<inv.mailbox.getMailsNo();i++)
					{
						inv.mailbox.UnlockMail(i);
					}
				}
			}
			
			 // The text field is limited to 25 characters. It keeps its content between GUI calls
			 // only because its return value is written back to stringToEdit.
			 stringToEdit = GUI.TextField(new Rect(110.0f, 260.0f,30.0f, 30.0f),stringToEdit, 25);
		        
			if(GUI.Button(new Rect(0,260,100,30),"Set Quest"))
			{
			 if(stringToEdit.Length > 0)
			  {
				   int maxMail;
				   // Non-numeric text, including the initial single space, fails TryParse and
				   // changes nothing.
				   if(int.TryParse(stringToEdit,out maxMail))
				   {
					// The value is clamped to a mail index: with 5 mails, typing 9 stores 4, and
					// the field is rewritten to show 4. current_mail is then re-read from the
					// mailbox after MaxMail changes.
					SaveGame.MaxMail=Mathf.Clamp(maxMail,0,Inventory.instance.mailbox.getMailsNo()-1);
					Inventory.instance.current_mail=Inventory.instance.mailbox.getCurrentMail();
					stringToEdit=SaveGame.MaxMail.ToString();
				   }
			  }
				
			}
			
			if(GUI.Button(new Rect(0,180,110,30),"Restore tr."))
			{
				Store.instance.restoreCompletedTransactions();
			}
			
			if(GUI.Button(new Rect(0,220,110,30),"FullScreen"))
			{
				// Keeps the current width and height and only switches to full screen.
				Screen.SetResolution(Screen.width, Screen.height,true);
			}
			
			// The label shows the current reachability flag, and each click flips it.
			if(GUI.Button(new Rect(130,20,150,30),"Iinternet "+GameCenterObject.instance.internetReachability))
			{
				GameCenterObject.instance.internetReachability=!GameCenterObject.instance.internetReachability;
			}
			
			if(GUI.Button(new Rect(130,60,150,30),"Set All Achievements"))
			{
				
				// Submits 30 fixed achievement IDs in four groups, one call per ID.
				GameCenterObject.instance.SubmitAchievement("LCP_E01");
				GameCenterObject.instance.SubmitAchievement("LCP_E02");
				GameCenterObject.instance.SubmitAchievement("LCP_E03");
				GameCenterObject.instance.SubmitAchievement("LCP_E04");
				GameCenterObject.instance.SubmitAchievement("LCP_E05");
				GameCenterObject.instance.SubmitAchievement("LCP_E06");
				GameCenterObject.instance.SubmitAchievement("LCP_E07");
				GameCenterObject.instance.SubmitAchievement("LCP_E08");
				GameCenterObject.instance.SubmitAchievement("LCP_E09");
				GameCenterObject.instance.SubmitAchievement("LCP_E10");
				GameCenterObject.instance.SubmitAchievement("LCP_E11");
				GameCenterObject.instance.SubmitAchievement("LCP_E12");
				GameCenterObject.instance.SubmitAchievement("LCP_E13");
				GameCenterObject.instance.SubmitAchievement("LCP_E14");
				GameCenterObject.instance.SubmitAchievement("LCP_E15");
				
				GameCenterObject.instance.SubmitAchievement("LCP_M01");
				GameCenterObject.instance.SubmitAchievement("LCP_M02");
				GameCenterObject.instance.SubmitAchievement("LCP_M03");
				GameCenterObject.instance.SubmitAchievement("LCP_M04");
				GameCenterObject.instance.SubmitAchievement("LCP_M05");    
				
				GameCenterObject.instance.SubmitAchievement("LCP_H01");
				GameCenterObject.instance.SubmitAchievement("LCP_H02");
				GameCenterObject.instance.SubmitAchievement("LCP_H03");
				GameCenterObject.instance.SubmitAchievement("LCP_H04");
				GameCenterObject.instance.SubmitAchievement("LCP_H05");
				
				GameCenterObject.instance.SubmitAchievement("LCP_S01");
				GameCenterObject.instance.SubmitAchievement("LCP_S02");
				GameCenterObject.instance.SubmitAchievement("LCP_S03");
				GameCenterObject.instance.SubmitAchievement("LCP_S04");
				GameCenterObject.instance.SubmitAchievement("LCP_S05");
			}
			if(GUI.Button(new Rect(130,100,150,30),"Reset Achievements"))
			{
				GameCenterBinding.resetAchievements();
			}
			
			
			// The label shows whether the banner is visible, and each click asks for the opposite
			// state.
			if(GUI.Button(new Rect(130,140,150,30),"Baner "+iADs.instance.BanerVisible))
			{
				iADs.instance.banerVisible(!iADs.instance.BanerVisible);
			}
			
			// An empty productInfo is replaced by fixed placeholder text before the label is
			// drawn; setProductInfo overwrites it.
			if(productInfo==System.String.Empty)
				productInfo="Tu beda wyswietlone informacje o produkcie (jak sie kliknie w baner w sklepie).";
				
			GUI.Label(new Rect(300,0,300,300),productInfo);
        }
		else if(GUI.Button(new Rect(0,0,100,30),"Console"))
		{
			mActive = true;
		}
    }
	
	void OnApplicationQuit()
	{
		// The resets run only when an object named Inventory has an Inventory component. For each
		// entry, isUnlocked is called before reset, and the mailbox is reset after all categories
		// are done.
		Inventory inv=(Inventory)GameObject.Find("Inventory").GetComponent(typeof(Inventory));
		if(inv!=null)
		{
			for(int k=0;k<inv.Kategorie.Length;k++)
			{
				WzorekCategory cat=inv.Kategorie[k];
				for(int i=0;i<cat.Lista.Length;i++)
				{
					Materialy m=cat.Lista[i];
					m.isUnlocked();
					m.reset();
				}
			}
			inv.mailbox.ResetAll();
		}
	}
	
	/// <summary>
	/// Called from other code to change the text in the panel's right-hand label.
	/// </summary>
	public void setProductInfo(string aProductInfo)
	{
	   productInfo=aProductInfo;	
	}
}

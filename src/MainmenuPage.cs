/*
 * Drives the main menu's buttons from saved game state. Start caches the mail and collection
 * textures and hides the exit button. Update sets those textures' colours every frame and, every
 * third frame, re-evaluates which buttons are visible from SaveGame, GameCenterObject and
 * PlayerPrefs values. onWlotEnd advances the mail progression when the current mail's sent and
 * sold conditions are met, then recomputes the new-mail and collection-full flags that Update
 * reads to pulse the icons. The two private switch helpers only toggle an object when its active
 * state differs, which skips redundant SetActiveRecursively calls.
 */
using UnityEngine;

public class MainmenuPage : MonoBehaviour {
    public GameObject CreateButton;
    public GameObject PageButton;
    public GameObject CollectionButton;
    public GameObject NewMail;
    public GameObject ShopButton;
    public GameObject BuyFull;
    public GameObject MoreGames;
    public GameObject PageTutorial;
    public GameObject PremiumContentButton;
    public GameObject ExitButton;
    public GameObject GameCenterButton;
    public GameObject GameCenterAchievementsButton;
    public GameObject NewsButton;
    public GameObject AboutButton;
    public GameObject Buyfullversion;
    /// <summary>
    /// Lowest SaveGame.MaxMail value at which the premium content button may appear; the default 0
    /// lets any non-negative MaxMail pass.
    /// </summary>
    public int UnlockingPremiumContentQuest = 0;
    public GameObject CollectionFullAlert;
    public GameObject CreateFlashIcon;
    public Color CreateFlashIconColorRed;

    /// <summary>
    /// Counts frames so that the button visibility checks in Update run once every three frames
    /// instead of every frame.
    /// </summary>
    private int frame_counter=0;
    /// <summary>
    /// Texture component on NewMail whose colour pulses while is_new_mail is set.
    /// </summary>
    private FastGUITextureC new_email;
    public FastGUITextureC collection_full;
    /// <summary>
    /// Both flags are set by onWlotEnd, and is_collection_full is also set by the periodic check in
    /// Update outside AppleDemo; Update reads them every frame to choose between pulsing and steady
    /// colours.
    /// </summary>
    bool is_new_mail;
    bool is_collection_full;

	void Start () {
        // Both lookups expect the assigned objects to carry a FastGUITextureC; collection_full is
        // used every frame in Update, so a missing component there throws on the first frame.
        new_email = NewMail.GetComponent(typeof(FastGUITextureC)) as FastGUITextureC;
        collection_full = CollectionButton.GetComponent(typeof(FastGUITextureC)) as FastGUITextureC;
        is_new_mail = false;
        frame_counter = 0;
        ExitButton.SetActiveRecursively(false);

        // Checked on entry as well as in onWlotEnd, so a demo save already past MaxMail 4 shows
        // the buy-full button immediately, not only when the counter crosses 4.
        if (SaveGame.MaxMail > 4 && SaveGame.instance.Demo)
        {
            Buyfullversion.SetActiveRecursively(true);

        }
	}

	void Update () {
        if (is_new_mail)
        {
            // Maps the sine from [-1,1] into [0,1]: 0.5 at time 0, with a full cycle every 2π/6 ≈
            // 1.05 s.
            new_email.UpdateColors((Mathf.Sin(Time.time * 6) / 2) + 0.5f);
        }
        if(is_collection_full)
        {
            collection_full.UpdateColors((Mathf.Sin(Time.time * 6) / 2) + 0.5f);
        }
        else
        {
            // Holds the value at 1.0, the top of the pulse range, whenever the collection is not
            // full.
            collection_full.UpdateColors(1.0f);
        }
        frame_counter++;
        // The counter reaches 3 on frames 3, 6, 9 and so on, resets, and the block below rebuilds
        // visibility from saved state.
        if (frame_counter >= 3)
        {
            frame_counter = 0;
            // The collection button appears only once getSavedDzbaneksNo reports at least one
            // saved entry.
            if (SaveGame.instance.getSavedDzbaneksNo() > 0)
            {
                CollectionButton.SetActiveRecursively(true);
            }
            else
            {
                CollectionButton.SetActiveRecursively(false);
            }

            // From MaxMail 4 on, the page button shows on non-PC builds and the news button
            // follows internet reachability; below 4 both are hidden.
            if (SaveGame.MaxMail >= 4)
            {
                if (SaveGame.instance.PCVersion)
                {
                    PageButton.SetActiveRecursively(false);
                }
                else
                {
                    PageButton.SetActiveRecursively(true);
                    // Once PageUsed is 1 the tutorial hint is hidden; nothing here turns it back
                    // on.
                    if (PlayerPrefs.GetInt("PageUsed", 0) == 1){
                        PageTutorial.SetActiveRecursively(false);
                    }
                }
                if (!GameCenterObject.instance.internetReachability)
                {
                    switchObjectOff(NewsButton);
                }
                else
                {
                    switchObjectOn(NewsButton);
                }
            }
            else
            {
                switchObjectOff(NewsButton);
                PageButton.SetActiveRecursively(false);
            }

            if (SaveGame.instance.Demo)
            {
                // Demo saves have their collection cap overwritten with DemoIleSlotowKolekcji on
                // every pass, so the cap comparisons below use the demo limit.
                SaveGame.instance.MaxDzbaneksNo = SaveGame.instance.DemoIleSlotowKolekcji;

            }

            if (SaveGame.instance.AppleDemo)
            {
                // In AppleDemo the mail button is shown only after PaintedDzbaneksNo becomes
                // non-zero.
                if (SaveGame.PaintedDzbaneksNo == 0)
                    NewMail.SetActiveRecursively(false);
                else
                    NewMail.SetActiveRecursively(true);

                // jeżeli używający wersji demo nie posiada miejsca w kolekcji to nie może tworzyć
                if (SaveGame.instance.getSavedDzbaneksNo() > SaveGame.instance.MaxDzbaneksNo)
                    CreateButton.SetActiveRecursively(false);
                else
                    CreateButton.SetActiveRecursively(true);
            }
            else
            {
                // Outside AppleDemo the create button stays hidden until FirstEmail is non-zero.
                if (SaveGame.FirstEmail == 0)
                    CreateButton.SetActiveRecursively(false);
                else
                    CreateButton.SetActiveRecursively(true);

                // jeżeli liczba zapisanych dzbanów w kolekcji jest większa od ilości slotów kolekcji
                if (SaveGame.instance.getSavedDzbaneksNo() > SaveGame.instance.MaxDzbaneksNo)
                    is_collection_full = true;
                else
                    is_collection_full = false;
            }

            // The shop button is hidden while getKapucha() is exactly 0.
            if (SaveGame.getKapucha() == 0)
                ShopButton.SetActiveRecursively(false);
            else
                ShopButton.SetActiveRecursively(true);


            // Buy-full needs a demo save and a TotalDzbaneksNo of at least 2.
            if (SaveGame.instance.Demo && (SaveGame.TotalDzbaneksNo > 1))
                BuyFull.SetActiveRecursively(true);
            else
                BuyFull.SetActiveRecursively(false);

            // MoreGames may be left unassigned; a null reference skips this block.
            if (MoreGames != null)
            {
                if (SaveGame.TotalDzbaneksNo > 1)
                    MoreGames.SetActiveRecursively(true);
                else
                    MoreGames.SetActiveRecursively(false);
            }

            bool ison = false;

            // All four must hold: IsAllItems() returns 0, the save is not a demo, MaxMail has
            // reached UnlockingPremiumContentQuest, and the internet is reachable.
            if (SaveGame.IsAllItems() == 0 && !SaveGame.instance.Demo && SaveGame.MaxMail >= UnlockingPremiumContentQuest && GameCenterObject.instance.internetReachability)
                ison = true;

            if (ison)
            {
                switchObjectOn(PremiumContentButton);
            }
            else
            {
                switchObjectOff(PremiumContentButton);
            }

            // In AppleDemo at MaxMail 3 or more this forces the premium content button on,
            // regardless of the check above.
            if (SaveGame.instance.AppleDemo && SaveGame.MaxMail >= 3)
            {
                PremiumContentButton.SetActiveRecursively(true);
                GameCenterButton.SetActiveRecursively(true);
                GameCenterAchievementsButton.SetActiveRecursively(true);
            }

            bool isVisible = false;

            if (isVisible)
            {
                switchObjectOn(GameCenterButton);
                switchObjectOn(GameCenterAchievementsButton);
            }
            else
            {
                switchObjectOff(GameCenterButton);
                switchObjectOff(GameCenterAchievementsButton);
            }

        }

        // Runs every frame, outside the three-frame block, so on AmazonStore builds the news
        // button is switched off again in the same frame the periodic block turns it on.
        if (SaveGame.instance.AmazonStore)
        {
            switchObjectOff(NewsButton);
        }

	}

    private void switchObjectOn(GameObject go)
    {
        // The implicit bool test on a Unity object is false for null and for destroyed objects, so
        // either is ignored.
        if (go && !go.active)
        {
            go.SetActiveRecursively(true);
        }
    }

    private void switchObjectOff(GameObject go)
    {
        if (go && go.active)
        {
            go.SetActiveRecursively(false);
        }
    }

    public void ShowCollectionFullAlert()
    {
        // Spawns a fresh copy of the alert prefab on each call and activates it; this component
        // keeps no reference to the copies.
        switchObjectOn((GameObject)Instantiate(CollectionFullAlert));
    }
    

    void onWlotEnd()
    {
        // Stops the mail pulse at its peak value before the flags are recomputed below.
        new_email.UpdateColors(1.0f);

        // Progression advances only while a later mail exists: with 10 mails MaxMail can grow
        // until it reaches 9.
        if (SaveGame.MaxMail < (Inventory.instance.mailbox.Mails.Length - 1))
        {
            // Both counters must reach the current mail's thresholds, and a reply mail also needs
            // isMailReplied set to 1.
            if (SaveGame.SentDzbaneksNo >= Inventory.instance.current_mail.WarunekWyslanychDzbankow && SaveGame.SoldDzbaneksNo >= Inventory.instance.current_mail.WarunekSprzedanychDzbankow)
            {
                if (SaveGame.isMailReplied == 1 || !Inventory.instance.current_mail.isReply)
                {
                    // The counters reset so that the next mail's conditions are counted from zero.
                    SaveGame.SentDzbaneksNo = 0;
                    SaveGame.SoldDzbaneksNo = 0;
                    SaveGame.isMailReplied = 0;
                    SaveGame.MaxMail++;

                    // At exactly 4 the page button is shown at once rather than on Update's next
                    // pass.
                    if (SaveGame.MaxMail == 4)
                    {
                        PageButton.SetActiveRecursively(true);
                    }

                    if (SaveGame.MaxMail > 4 && SaveGame.instance.Demo)
                    {
                            Buyfullversion.SetActiveRecursively(true);
                        
                    }
                }
            }
           

        }
        else if(!SaveGame.instance.Demo)
        {
            // Reached on every call once MaxMail is at the last mailbox index or beyond, unless
            // the save is a demo.
            GameCenterObject.instance.SubmitAchievement("LCP_H05");
        }

        Inventory.instance.UpdateCurrentMail();
        // New mail pulses when MaxMail differs from ReadedMail, before the first mail, or while
        // ReplyEmail is 1.
        is_new_mail = false;

        if (SaveGame.MaxMail != SaveGame.ReadedMail)
        {
            is_new_mail = true;
        }

        if ((SaveGame.FirstEmail == 0) || (SaveGame.ReplyEmail == 1))
        {
            is_new_mail = true;
        }

        // When FirstEmail is 0 this branch changes nothing, so the flag and icon colour stay as
        // they were. Otherwise a full collection turns the create icon red through setColor, and a
        // non-full one sends restoreColor; with DontRequireReceiver a missing handler is not an
        // error.
        if (SaveGame.instance.getSavedDzbaneksNo() > SaveGame.instance.MaxDzbaneksNo || SaveGame.FirstEmail == 0)
        {
            if (SaveGame.FirstEmail != 0)
            {
                is_collection_full = true;
                CreateFlashIcon.SendMessage("setColor", CreateFlashIconColorRed, SendMessageOptions.DontRequireReceiver);
            }
            
        } else {
            if (SaveGame.FirstEmail != 0)
            {
                CreateFlashIcon.SendMessage("restoreColor", SendMessageOptions.DontRequireReceiver);
                is_collection_full = false;
            }
        }
    }
}

/*
 * Lists unbought products in a slider. CreateItems fills the slider from IAPStore and keeps
 * items_names and items_ids parallel to the slider's positions, the ids being IAPItems indexes.
 * While open, Update fades the selection arrow and shows the buy or OK button and the price for
 * the selected entry. BuyItem either grants the facebook entry locally or starts a store purchase,
 * and onPurchaseSuccessful then drops bought entries, returning to the main menu once none remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class PremiumContentPage : MonoBehaviour {
	public GameObject BuyButton;
	public GameObject OKButton;

	public GameObject SelectionArrow;
	public NewSlider Slider;
	public TextMesh _PriceText;


	bool open;

	/// <summary>
	/// Both keep the arrow material's starting colour, with alpha set to 1 and 0.
	/// </summary>
	Color arrow_visible, arrow_invisible;

	public List<string> items_names;
	public List<int> items_ids;

	void OnEnable(){
		IAPStore.onPurchaseSuccessful += onPurchaseSuccessful;
	}

	void OnDisable(){
		IAPStore.onPurchaseSuccessful -= onPurchaseSuccessful;

	}

	void Start () {
		 arrow_visible = SelectionArrow.GetComponent<Renderer>().material.color;
		arrow_visible.a = 1f;
		arrow_invisible = SelectionArrow.GetComponent<Renderer>().material.color;
		arrow_invisible.a = 0f;
	}



	void Update () {
		if (open == true) {
			if ( Slider.isGrabbed() == true){

				// Each frame moves 10 percent of the remaining way to the target, e.g. alpha 1
				// toward 0 goes 0.9, 0.81 and so on; GameMenu.instance.Fade scales the whole
				// target colour.
				SelectionArrow.GetComponent<Renderer>().material.color = 
					Color.Lerp(
						SelectionArrow.GetComponent<Renderer>().material.color, 
							arrow_invisible * GameMenu.instance.Fade
						, 0.1f);
				BuyButton.SetActive(false);
                OKButton.SetActive(false);
			}else{
				SelectionArrow.GetComponent<Renderer>().material.color = 
					Color.Lerp(
						SelectionArrow.GetComponent<Renderer>().material.color, 
							arrow_visible * GameMenu.instance.Fade
						, 0.1f);

				int selected_mail_id = Slider.GetSelectedItemID();

                // The selected slider position maps through items_ids to the IAPItems entry, whose
                // price is shown below.
                if (IAPStore.singleton.IAPItems[items_ids[selected_mail_id]].ProductID == "pl.lorlarix.pottery.facebook")
                {
                    OKButton.SetActive(true);
                }
                else
                {
                    BuyButton.SetActive(true);
                }

				_PriceText.text = IAPStore.singleton.GetPrice ( IAPStore.singleton.IAPItems[items_ids[selected_mail_id]].ProductID  );
			}
		} else {

			SelectionArrow.GetComponent<Renderer>().material.color = 
				Color.Lerp(
					SelectionArrow.GetComponent<Renderer>().material.color, 
						arrow_invisible * GameMenu.instance.Fade
					, 0.1f);
		}
	}


	public void CreateItems () {

		items_names = new List<string>();
		items_ids = new List<int>();


        int left = IAPStore.singleton.normalItemsLeftToBuy();
        print("dupa = "+PlayerPrefs.GetInt("IapIconHack", 0) );
        bool forceSpecial = false;
        // Special products are listed only when no normal product is left and the IapIconHack pref
        // equals 3.
        if (left == 0 && PlayerPrefs.GetInt("IapIconHack", 0) == 3)
        {
            forceSpecial = true;
        }

		for(int i = 0; i != IAPStore.singleton.IAPItems.Length; i++){
			if( IAPStore.singleton.isProductBought(IAPStore.singleton.IAPItems[i].ProductID) == false ) {

                if (IAPStore.singleton.IAPItems[i].Special == true && forceSpecial==false) continue;



                GameObject go = ( GameObject )Resources.Load("_banners/"+IAPStore.singleton.IAPItems[i].ButtonPrefabName);
                GameObject gi = ( GameObject )Instantiate( go );
                Slider.AppendItem(gi.transform);
                items_names.Add(IAPStore.singleton.IAPItems[i].ProductID);
				items_ids.Add(i);
            }
		}
        UpdateBuyButton();
	}

	public void BuyItem () {

		int current_selected_mail = Slider.GetSelectedItemID();

        if (IAPStore.singleton.IAPItems[items_ids[current_selected_mail]].ProductID == "pl.lorlarix.pottery.facebook"){

            // The facebook entry is granted without the store: SaveGame.changeKapucha(1000), a
            // facebook pref, and PurchaseSuccessful, whose event removes the entry from this page;
            // the page then opens 0.2 s later.
            SaveGame.changeKapucha(1000);
            PlayerPrefs.SetInt("facebook", 1);
            IAPStore.singleton.PurchaseSuccessful("pl.lorlarix.pottery.facebook");
            OKButton.SetActive(false);
            Invoke("_OpenFacebookFanPage", 0.2f);

        }else{
            IAPStore.singleton.BuyItem(items_ids[current_selected_mail]);
        }


	}

    void _OpenFacebookFanPage(){
        if(Application.isEditor==true){
            Application.OpenURL("http://www.facebook.com/lorlarix.fan");
        }else{
            // If at most one second of level time passes across the app-scheme open, the web page
            // is opened as well.
            float time = Time.timeSinceLevelLoad;
            Application.OpenURL ("fb://profile/00000000000");
            if (Time.timeSinceLevelLoad - time <= 1) {
            Application.OpenURL ("http://www.facebook.com/lorlarix.fan");

            }
        }
    }


	void onPurchaseSuccessful ( string productName ) {


        // The product name is ignored; every listed entry is rechecked, walking backwards so
        // RemoveAt keeps the lower indexes of the three parallel lists valid.
        if (items_names.Count > 0) {

			for (int i = items_names.Count-1; i >= 0; i--) {

				if(IAPStore.singleton.isProductBought(items_names[i])==true){

                    if(items_names[i] == "pl.lorlarix.pottery.polish" && QuestsClient.singleton){
                        QuestsClient.singleton.DisposeQuest();
                    }

					items_names.RemoveAt(i);
					items_ids.RemoveAt(i);

					 Slider.RemoveAt(i);
				}
			}

			
		}

		if(items_names.Count == 0){
			GameMenu.instance.HandlePremiumContentPage(Buttons.MainMenu);
		}else{
            UpdateBuyButton();
		}

    }

    void UpdateBuyButton () {
        int selected_id = Slider.GetSelectedItemID();

        if (items_ids.Count == 0) return;

        // Exactly one of OK and Buy is shown: OK for the facebook product, Buy for any other.
        if (IAPStore.singleton.IAPItems[ items_ids[selected_id] ].ProductID == "pl.lorlarix.pottery.facebook") {
            OKButton.SetActive(true);
            BuyButton.SetActive(false);
        }else {
            OKButton.SetActive(false);
            BuyButton.SetActive(true);
        }
    }
    
    /// <summary>
    /// Opening finished: the slider takes input and Update starts driving the buttons.
    /// </summary>
    void onWlotEnd(){
        Slider.Activate(true);
        open = true;

    }

	void onWylot(){
        Slider.Activate(false);
        open = false;
    }

	void onWylotEnd(){
		Slider.Clean();
	}

	void onWlotStart(){
		SelectionArrow.GetComponent<Renderer>().material.color = arrow_invisible;
		BuyButton.SetActive(false);
	}
}

/*
 * Keeps the shop's buy button and money counter in step with the player's savings. Update
 * refreshes first after 5 frames and then every 2. On each refresh it enables the buy button only
 * when the selected item's price is within the savings, and eases the shown amount toward the real
 * one. OpenShop hands this page's selectors to the inventory and fills the categories.
 */
using UnityEngine;


public class ShopPage : MonoBehaviour {
	public MenuSelector SelektorKategori;
	public MenuSelector SelektorItemsow;
	
	public GameObject BuyButton;
	public TextMesh Money;
	private string orginal_money_text;
	private int updater;
	private float kapucha;
	
	void Awake () {
		// The initial text serves as the format pattern that receives the whole amount.
		orginal_money_text = Money.text;
		updater = 5;
	}
	// Use this for initialization
	void Start () {
		kapucha = SaveGame.getKapucha();
	}
	
	// Update is called once per frame
	void Update () {		
		updater--;
		if(updater <= 0)
		{
			updater = 2;
			
			MenuSelectorItem item = Inventory.instance.getItemToBuy();
			// With no item selected the button is turned off, just as when it is too expensive.
			if(item == null)
			{
				BuyButton.BroadcastMessage("TurnOff", SendMessageOptions.DontRequireReceiver);
			}
			else if(item.getZnaczek().Cena <= SaveGame.getKapucha())
			{
				
				BuyButton.SetActiveRecursively(true);
				BuyButton.BroadcastMessage("UpdateAspect", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				BuyButton.BroadcastMessage("TurnOff", SendMessageOptions.DontRequireReceiver);
			}
			
			// Covers 20% of the gap per refresh and snaps once within 1: going from 100 to 200
			// shows 120, 136 and so on.
			kapucha = Mathf.Lerp(kapucha, SaveGame.getKapucha(), 0.2f);
			if(Mathf.Abs(kapucha - SaveGame.getKapucha()) < 1.0f)
			{
				kapucha = SaveGame.getKapucha();
			}
			Money.text = string.Format(orginal_money_text, (int)kapucha);			
		}
	}
	
	void OpenShop()
	{
		Inventory.instance.SetSelectors(SelektorKategori, SelektorItemsow);
		Inventory.instance.ShopFillCategorySelector();
	}
	
	
}

/*
 * Keeps a shop's buy button and money label in step with the saved balance. The first check comes
 * after five frames and then one every second frame. The button shows only when an item is picked
 * and its price fits the balance; the label eases toward the balance and snaps to it once within
 * one unit.
 */
using UnityEngine;

public class ControlTouchPage : MonoBehaviour
{
	public MenuSelector SelektorKategori;
	public MenuSelector SelektorItemsow;
	
	public GameObject BuyButton;
	public TextMesh Money;

	private string orginal_money_text;
	private int updater;
	
	private float kapucha;
	
	void Awake()
	{
		// The label's starting text serves as the format pattern, and {0} takes the shown amount.
		orginal_money_text = Money.text;
		updater = 5;
	}

	void Start ()
	{
		kapucha = SaveGame.getKapucha();
	}

	void Update ()
	{
		updater--;
		if(updater <= 0 )
		{
			updater = 2;
			
			MenuSelectorItem TheItem = Inventory.instance.getItemToBuy();
			
			if(TheItem == null)
			{
				BuyButton.SetActiveRecursively(false);
			}
			else
			{
				if(TheItem.getZnaczek().Cena <= SaveGame.getKapucha())
				{
					BuyButton.SetActiveRecursively(true);
				}
				else
				{
					BuyButton.SetActiveRecursively(false);
				}
			}
		
			kapucha = Mathf.Lerp(kapucha,SaveGame.getKapucha(),0.2f );

			if(Mathf.Abs(kapucha - SaveGame.getKapucha())<1.0f)
			{
				kapucha = SaveGame.getKapucha();
			}
			
			Money.text = string.Format(orginal_money_text, (int) kapucha);
		}
	}

	private void OpenShop()
	{
		Inventory.instance.SetSelectors(SelektorKategori, SelektorItemsow);
		Inventory.instance.ShopFillCategorySelector();
	}

}

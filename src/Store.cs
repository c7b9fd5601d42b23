/*
 * Wraps in-app purchasing for two backends, choosing by SaveGame.instance.AmazonStore on every
 * call. Awake publishes the singleton and Start sets up the chosen backend: the Amazon path
 * requests item data for a fixed product list, the other initializes Android billing and asks
 * whether billing is available.
 */
using UnityEngine;

public class Store : MonoBehaviour 
{
	public static Store instance;
	private void Awake ()
	{
		instance = this;
	}
	
	private void Start ()
	{
		Init ();
	}

	private void Init()
	{
		
		
		if (SaveGame.instance.AmazonStore )
		{
			AmazonIAP.initiateItemDataRequest( new string[] {
					"pl.lorlarix.pottery.basic2",
					"pl.lorlarix.pottery.gradient",
					"pl.lorlarix.pottery.hindu",
					"pl.lorlarix.pottery.islamic",
					"pl.lorlarix.pottery.mega1",
					"pl.lorlarix.pottery.modern",
					"pl.lorlarix.pottery.themes",
					"pl.lorlarix.pottery.polish"
			});
		}else{
			string str = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
			IABAndroid.init(str);	
			IABAndroid.startCheckBillingAvailableRequest();
		}
	}
	
	bool isShopAvailable()
	{
		if(SaveGame.instance.AmazonStore)	return true;
		
		if( PlayerPrefs.GetInt("billingSupported",0) == 1)
		{
			return true;
		}
		
		return false;
	}
	
	public void restoreCompletedTransactions()
	{
		if (SaveGame.instance.AmazonStore )
		{
		}else{
			IABAndroid.restoreTransactions(); 
		}
		
	}
	
	public void BuyItem(string aProductID)
	{
		if (SaveGame.instance.AmazonStore )
		{
			AmazonIAP.initiatePurchaseRequest(aProductID);
		}else{
			// On the Android path a purchase starts only when the billingSupported pref is 1;
			// otherwise the call does nothing.
			if(isShopAvailable())	IABAndroid.purchaseProduct(aProductID);
		}
	}
}

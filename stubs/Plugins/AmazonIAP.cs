// Stand-in for the Amazon in-app purchasing plugin: makes no purchases.
using UnityEngine;

public static class AmazonIAP
{
	public static void initiateItemDataRequest(string[] items)
	{
		Debug.Log("AmazonIAP item data request: " + string.Join(", ", items));
	}

	public static void initiatePurchaseRequest(string sku)
	{
		Debug.Log("AmazonIAP purchase request " + sku + ": not made");
	}
}

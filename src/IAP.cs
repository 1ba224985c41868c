/*
 * Sends purchase orders through the SDK and turns confirmed item IDs into rewards. Product IDs are
 * item IDs with a fixed prefix. ApplyPurchase applies the matching reward and saves through
 * Persistent, and RestorePurchases asks the callback object to query earlier bills.
 */
using UnityEngine;
using BrivoRix.Unity3d;

public class IAP
{
	const string productPrefix = "com.zenvalor.xegb.";

	public static bool hasUnlockStages;
	public static int recaptures;
	public static int skipLevels;

	public static void PurchaseProduct(string id)
	{
		NtOrderInfo order = new NtOrderInfo();
		order.productId = productPrefix + id;
		order.productCount = 1;
		order.orderDesc = string.Empty;
		SdkU3d.ntCheckOrder(order);
	}

	public static string GetItemIDForProductId(string pid)
	{
		// IDs without the prefix come back unchanged.
		return pid.StartsWith(productPrefix) ? pid.Substring(productPrefix.Length) : pid;
	}

	public static void ApplyPurchase(string itemID, bool restored)
	{
		Debug.Log("ApplyPurchase " + itemID + " restored=" + restored);
		// Unknown IDs grant nothing but still trigger a save.
		switch(itemID)
		{
		case "iappack1": Grant(1000, 0, 0); break;
		case "iappack2": Grant(2200, 0, 0); break;
		case "iappack3": Grant(11000, 5, 0); break;
		case "iappack4": Grant(0, 12, 0); break;
		case "iappack5":
		case "iappack5_repay": recaptures++; break;
		case "iappack6":
		case "iappack6_repay": skipLevels++; break;
		case "iappack7": PowerupStocks.stocks[0]++; break;
		case "iappack8": PowerupStocks.stocks[2]++; break;
		case "iappack9": PowerupStocks.stocks[1]++; break;
		// iappack10 adds 1000 shekels, 10 evilness and 1 to each powerup stock.
		case "iappack10": Grant(1000, 10, 1); break;
		case "iappack11": Grant(3000, 20, 2); break;
		case "iappack12": Grant(1000, 60, 3); break;
		case "iapdoubler": Game.shekelPickupDoubler = true; break;
		case "iapunlockstages": hasUnlockStages = true; break;
		}
		Persistent.Save();
	}

	static void Grant(int gold, int soul, int stock)
	{
		// Values are decoded, increased and encoded again, because Game keeps them only in encoded
		// form.
		Game.shekels = globalData.Encryptnum(globalData.Decryptionnum(Game.shekels) + gold);
		Game.evilness = globalData.Encryptnum(globalData.Decryptionnum(Game.evilness) + soul);
		for(int i = 0; i < PowerupStocks.stocks.Length; i++)
		{
			PowerupStocks.stocks[i] += stock;
		}
	}

	public static void RestorePurchases()
	{
		// Needs the SdkU3dCallbackMessage object that the first scene builds.
		SdkU3dCallbackMessage callback = GameObject.Find("SdkU3dCallbackMessage").GetComponent<SdkU3dCallbackMessage>();
		callback.StartCoroutine(callback.QueryOldBills());
	}
}

using UnityEngine;

/// <summary>
/// The game's store. ShowMerchandising opens the merchandising screen of a placement ("Market",
/// "UnlockAll", "UnlockFlowers", "UnlockHelpers"). Buying and restoring go through IAPManager;
/// once it reports a product owned, the PlayerData unlock flags follow what it owns, the save is
/// written and purchaseComplete fires.
/// </summary>
public static class StoreManager
{
	public delegate void PurchaseComplete();
	public delegate void StoreVisited(string placement, MerchandisingController controller);
	public delegate void StoreVisitFailed(string placement, NoInternetConnectionAvailablePopup popup);

	public static PurchaseComplete purchaseComplete;
	public static StoreVisited storeVisited;
	public static StoreVisitFailed storeVisitFailed;

	/// <summary>
	/// Every scene calls this on start. IAPManager answers without any set-up, so there is nothing
	/// to prepare.
	/// </summary>
	public static void Init()
	{
	}

	/// <summary>
	/// Without a connection the store cannot open: the no-connection popup shows instead.
	/// </summary>
	public static void ShowMerchandising(string placement)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			NoInternetConnectionAvailablePopup popup = NoInternetConnectionAvailablePopup.Show();
			if (storeVisitFailed != null)
			{
				storeVisitFailed(placement, popup);
			}
			return;
		}

		GameObject obj = NGUITools.AddChild(Camera.main.gameObject, (GameObject)Resources.Load("Prefabs/MerchandisingController"));
		obj.transform.localPosition += new Vector3(0f, 0f, 100f);
		MerchandisingController controller = obj.GetComponent<MerchandisingController>();
		controller.SetPlacement(placement);
		if (storeVisited != null)
		{
			storeVisited(placement, controller);
		}
	}

	/// <summary>
	/// A purchase that IAPManager answers as not paid changes nothing.
	/// </summary>
	public static void Purchase(string productId)
	{
		if (IAPManager.Purchase(productId))
		{
			UpdateUnlocks();
			FirePurchaseComplete();
		}
	}

	/// <summary>
	/// Restoring with nothing owned changes nothing and shows nothing.
	/// </summary>
	public static void RestorePurchases()
	{
		if (IAPManager.RestorePurchases())
		{
			UpdateUnlocks();
			PurchasesRestoredPopup.Show();
			FirePurchaseComplete();
		}
	}

	private static void UpdateUnlocks()
	{
		PlayerData playerData = PlayerDataSerializer.GetPlayerData();
		playerData.unlockAll = IAPManager.HasIAP("UNLOCK_ALL");
		playerData.unlockFlowers = IAPManager.HasIAP("FLOWERS");
		playerData.unlockHelpers = IAPManager.HasIAP("HELPERS");
		playerData.unlockSectors = IAPManager.HasIAP("SECTORS");
		playerData.unlockMap = IAPManager.HasIAP("MAP");
		playerData.unlockNoAds = IAPManager.HasIAP("NO_ADS");
		PlayerDataSerializer.Serialize();
	}

	private static void FirePurchaseComplete()
	{
		if (purchaseComplete != null)
		{
			purchaseComplete();
		}
	}
}

/*
 * Drives the market through the garden UI and StoreManager: a purchase from the flower picker, a
 * store visit with no internet, a restore of owned products, and the button layout that depends on
 * the ad banner. Each test reads its results from StoreManager's events, from scene objects it
 * finds and from player data. Products are marked owned through IAPManager before a restore runs.
 */
using System.Collections.Generic;

using UnityEngine;
using Xunit;

/// <summary>
/// The market: opening it, buying (answered unpaid by the app store stand-in), restoring, and what
/// follows a restore.
/// </summary>
public class StoreTests : PopupTest
{
	/// <summary>
	/// Set by the purchaseComplete handler the constructor adds, and stays false unless a purchase
	/// or restore completes.
	/// </summary>
	bool completed;

	public StoreTests()
	{
		StoreManager.purchaseComplete += () => completed = true;
	}

	[Fact]
	public void PurchaseIsAnsweredUnpaidAndUnlocksNothing()
	{
		string visited = null;
		StoreManager.storeVisited += (placement, controller) => visited = placement;
		OpenGarden();
		Tap("Sectors/Sector1/Plot1");

		Tap(Object.FindObjectOfType<FlowerPicker>(), "UnlockFlowersButton");
		MerchandisingController market = Object.FindObjectOfType<MerchandisingController>();
		Assert.Equal("UnlockFlowers", visited);
		// When the market is opened from the picker's unlock button, it keeps the HELPERS product
		// hidden.
		Assert.False(market.transform.Find("Products/HELPERS").gameObject.activeSelf);
		Tap(market, "Products/FLOWERS");

		Assert.False(data.unlockFlowers);
		Assert.False(completed);
	}

	[Fact]
	public void WithoutInternetTheNoConnectionPopupShowsInstead()
	{
		NoInternetConnectionAvailablePopup failed = null;
		StoreManager.storeVisitFailed += (placement, popup) => failed = popup;
		OpenGarden();
		Host.InternetReachability = NetworkReachability.NotReachable;

		Tap("UI/MarketButton");

		Assert.NotNull(failed);
		Assert.Null(Object.FindObjectOfType<MerchandisingController>());
	}

	[Fact]
	public void RestoredProductSetsItsFlagAndUnlocksEveryFlower()
	{
		OpenGarden();
		Tap("Sectors/Sector1/Plot1");
		List<FlowerCell> cells = null;
		// Subscribing before the 0.6 s wait lets the handler capture the cells once the picker
		// loads them.
		Object.FindObjectOfType<FlowerPicker>().flowerCellsLoaded += c => cells = c;
		Host.Seconds(0.6f);
		IAPManager.SetOwnedForTest("FLOWERS");

		UICamera.Tap(cells[cells.Count - 1].gameObject);
		Tap(Object.FindObjectOfType<MerchandisingController>(), "RestoreButton");

		Assert.True(completed);
		// The flag is read back through the serializer, so it must have been saved; restoring
		// FLOWERS alone leaves unlockAll false.
		Assert.True(PlayerDataSerializer.Deserialize().unlockFlowers);
		Assert.False(data.unlockAll);
		Assert.NotNull(Object.FindObjectOfType<PurchasesRestoredPopup>());
		Assert.Equal(FlowerDataManager.GetAllFlowerGroups().Count, cells.Count);
		Assert.All(cells, cell => Assert.False(cell.lockedFrame.activeSelf));
	}

	[Fact]
	public void GardenAt16To9MovesItsTopButtonsBelowTheBannerUntilNoAdsIsRestored()
	{
		Screen.width = 1360;
		Screen.height = 765;
		TabTale.Plugins.PSDK.PSDKMgr.AdHeight = 96;
		OpenGarden();
		Host.Frames(2);

		Assert.Equal(1360, Camera.main.GetComponent<tk2dCamera>().nativeResolutionWidth);
		Assert.Equal(680f - (510f - 460f), Host.Find("UI/RightButton").transform.localPosition.x, 2);
		Assert.Equal(204f, Host.Find("UI/VideoButton").transform.localPosition.y, 3);

		IAPManager.SetOwnedForTest("NO_ADS");
		StoreManager.RestorePurchases();

		// The 96-unit rise from 204 equals AdHeight, so once no-ads is owned the button no longer
		// sits below the banner.
		Assert.Equal(300f, Host.Find("UI/VideoButton").transform.localPosition.y, 3);
	}
}

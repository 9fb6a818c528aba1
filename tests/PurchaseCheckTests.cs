/*
 * Checks that Game's purchase queries follow the product ids IAPManager is told are owned; the
 * GameTest base calls SetOwnedForTest with no ids before each test.
 */
using Xunit;

/// <summary>
/// Game's purchase checks, answered by the app store.
/// </summary>
public class PurchaseCheckTests : GameTest
{

	[Fact]
	public void UnlockAllUnlocksEverythingAndDisablesAds()
	{
		IAPManager.SetOwnedForTest("UNLOCK_ALL");

		Assert.True(Game.IsEverythingPurchased());
		Assert.True(Game.AreAdsDisabled());
	}

	[Fact]
	public void NoAdsAloneOnlyDisablesAds()
	{
		// Owning NO_ADS and these three ids, without UNLOCK_ALL, still leaves
		// IsEverythingPurchased false.
		IAPManager.SetOwnedForTest("NO_ADS", "FLOWERS", "HELPERS", "SECTORS");

		Assert.False(Game.IsEverythingPurchased());
		Assert.True(Game.AreAdsDisabled());
	}
}

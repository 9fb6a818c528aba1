/*
 * Tests the Garden's mystery flower popup by loading the Garden with a set coin total, tapping its
 * button and checking the popup and the player data. OpenPopup must run first in each test,
 * because it fills the popup field and hooks the opened flag that the assertions read. One test
 * buys a box and checks the save file, one has too few coins and follows the shortfall popup to
 * the market, and one checks how the name plate is sized.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The mystery flower popup of the Garden: opening the box with coins, or being sent to earn more.
/// </summary>
public class MysteryFlowerTests : PopupTest
{
	MysteryFlowerPopup popup;
	/// <summary>
	/// Set only by the popup's mysteryFlowerBoxOpened event, so it stays false while no box has
	/// opened.
	/// </summary>
	bool opened;

	/// <summary>Taps the Garden's mystery flower button with the coins given.</summary>
	void OpenPopup(int coins)
	{
		// Coins go into the shared data before the Garden loads, so the scene and the popup start
		// with this total.
		data.realCoins = coins;
		OpenGarden();
		Tap("UI/MysteryFlowerButton");
		popup = Object.FindObjectOfType<MysteryFlowerPopup>();
		popup.mysteryFlowerBoxOpened += () => opened = true;
	}

	[Fact]
	public void BoxIsBoughtWithCoinsAndReveals()
	{
		MysteryFlower mystery = MysteryFlowerDataManager.GetMysteryFlowerAtIndex(0);
		// Ten coins over the price, so a purchase leaves exactly 10, the value checked below.
		OpenPopup(mystery.price + 10);

		Tap(popup, "OpenMystery/OpenButton");
		// Allows time for the reveal to finish before the save file and the popup's panels are
		// checked.
		Host.Seconds(3.1f);

		PlayerData saved = PlayerDataSerializer.Deserialize();
		Assert.Equal(10, saved.realCoins);
		Assert.Contains(mystery.flowerKey, saved.flowers);
		// The mystery index moves from 0 to 1 after one box.
		Assert.Equal(1, saved.currentMysteryFlowerIndex);
		Assert.True(opened);
		Assert.True(popup.displayMystery.activeSelf);
		Assert.False(popup.openMystery.activeSelf);
	}

	[Fact]
	public void TooFewCoinsShowsTheInsufficientCoinsPopup()
	{
		OpenPopup(1);

		Tap(popup, "OpenMystery/OpenButton");

		InsufficientCoinsPopup coins = Object.FindObjectOfType<InsufficientCoinsPopup>();
		Assert.Equal("You need more coins to open the mystery flower.", coins.messageLabel.text);
		// The coins stay at 1 and the index at 0, so a refused purchase changes nothing.
		Assert.Equal(1, data.realCoins);
		Assert.Equal(0, data.currentMysteryFlowerIndex);
		Assert.False(opened);
		Tap(coins, "MarketButton");
		Assert.NotNull(Object.FindObjectOfType<MerchandisingController>());
	}

	[Fact]
	public void NamePlateFitsTheNameShown()
	{
		data.currentMysteryFlowerIndex = 3;
		OpenPopup(0);

		Assert.Equal("Orange Blue Bird of Paradise", popup.nameLabel.text);
		// The plate is 20 wider than the estimated text bounds, so "Orange Blue Bird of Paradise"
		// sets the plate's width.
		Assert.Equal(popup.nameLabel.GetEstimatedMeshBoundsForString(popup.nameLabel.text).size.x + 20, popup.nameSprite.dimensions.x);
	}
}

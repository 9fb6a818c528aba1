/*
 * Opens the Garden scene from a save and checks what it shows and where its buttons lead. Saved
 * writes a save past the tutorial, with blooms in sector 1's plot 2 and a pink basket flower, and
 * then forgets the cached copy, so Open reads the file back through the scene's load. Open fetches
 * PlayerData again after loading, because the object the constructor got is no longer the one the
 * game uses. The tests tap paths under the scene, read the main camera's x for sector navigation,
 * and check scene names, popups and saved values.
 */
using System;
using System.Reflection;

using UnityEngine;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// The Garden scene as the example opens it (the set-up in Scenes, run by GardenController): the
/// saved garden, sector navigation, plot taps, the garden buttons, escape, decorations and the
/// tutorial's first step.
/// </summary>
public class GardenTests : GameTest
{
	/// <summary>
	/// Reassigned by Open; changes made to it after Open reach the running scene.
	/// </summary>
	PlayerData data;

	public GardenTests()
	{
		data = PlayerDataSerializer.GetPlayerData();
	}

	/// <summary>Writes a save past the tutorial, with blue blooms in sector 1's plot 2, to be read by the scene.</summary>
	void Saved(params string[] defeatedNeighbors)
	{
		data.tutorialStarted = true;
		data.tutorialFinished = true;
		data.garden.sector1.plot2.flower = "Blue BellFlower";
		// Slots 0 to 2 bloom; in the scene these show under Slot1 to Slot3.
		for (int i = 0; i < 3; i++) data.garden.sector1.plot2.GetSlot(i).state = Slot.State.Bloom;
		data.consolidatedBasket.SetFlower("Pink Daisy", Flower.Color.Pink);
		data.defeatedNeighbors.AddRange(defeatedNeighbors);
		PlayerDataSerializer.Serialize();
		// Without this, GetPlayerData would keep returning the in-memory object and the file would
		// never be read.
		ForgetLoadedPlayerData();
	}

	void Open()
	{
		Host.LoadScene("Garden");
		Host.Frames(1);
		// Picks up the object read from the file, not the one the constructor held.
		data = PlayerDataSerializer.GetPlayerData();
	}

	static GameObject At(string path) { return Host.Find(path); }

	static void Tap(string path)
	{
		UICamera.Tap(Host.Find(path));
		// One frame lets the tap's effects show before the test looks.
		Host.Frames(1);
	}

	/// <summary>
	/// Each sector step moves the camera by Screen.width.
	/// </summary>
	static float CameraX() { return Camera.main.transform.position.x; }

	[Fact]
	public void SavedGardenOpensWithItsPlotsBasketPriceAndStarterFlowers()
	{
		Saved();

		Open();

		Assert.True(At("Sectors/Sector1/Plot2/Planted").activeSelf);
		// Slot3 is the third bloom (slot index 2) saved by Saved.
		Assert.NotNull(At("Sectors/Sector1/Plot2/Planted/Slot3").GetComponentInChildren<ColorizablePart>());
		Assert.True(At("Sectors/Sector1/Plot1/Empty").activeSelf);
		Assert.NotNull(At("Basket/PinkSlot").GetComponentInChildren<ColorizablePart>());
		// Only pink was put in the basket, so the blue slot has nothing in it.
		Assert.Null(At("Basket/BlueSlot").GetComponentInChildren<ColorizablePart>());
		Assert.Equal("50", At("UI/MysteryFlowerButton/Price").GetComponent<tk2dTextMesh>().text);
		// The save holds the three starter flowers in this order.
		Assert.Equal(new[] { "Pink Daisy", "Blue BellFlower", "Yellow CallaLily" }, data.flowers);
	}

	[Fact]
	public void FreshSaveStartsTheTutorialAtStep1()
	{
		// No Saved call, so the save has not started the tutorial and Open begins it.
		Open();
		Host.Seconds(2f);

		Assert.Equal(1, data.currentTutorial);
		Assert.True(At("Tutorials/TutorialHelperSecond/intro").activeSelf);
		Assert.Equal("^C70196EFFThis is your flower garden.", At("Tutorials/TutorialHelperSecond/intro/SpeechBubble/Text").GetComponent<tk2dTextMesh>().text);
		// Plot 1 shows as planted here although nothing planted it in the test.
		Assert.True(At("Sectors/Sector1/Plot1/Planted").activeSelf);
	}

	[Fact]
	public void RightStopsAfterSector2UntilSectorsArePaid()
	{
		Saved();
		Open();
		Assert.False(At("UI/LeftButton").activeSelf);

		Tap("UI/RightButton");
		Tap("UI/RightButton");

		// Two taps to the right leave the camera at 2 × Screen.width.
		Assert.Equal(2 * Screen.width, CameraX());
		Assert.False(At("UI/RightButton").activeSelf);
		IAPManager.SetOwnedForTest("SECTORS");
		// Owning SECTORS and restoring purchases shows the right button again without reloading
		// the scene.
		StoreManager.RestorePurchases();
		Assert.True(At("UI/RightButton").activeSelf);
		Tap("UI/LeftButton");
		Assert.Equal(Screen.width, CameraX());
	}

	[Fact]
	public void ReturningToTheGardenCentersTheSectorLastViewed()
	{
		Saved();
		Open();
		Tap("UI/RightButton");

		// The second Open reloads the scene with no new save in between.
		Open();

		Assert.Equal(Screen.width, CameraX());
		Assert.True(At("UI/LeftButton").activeSelf);
	}

	[Fact]
	public void EmptyPlotOpensThePickerAndItsFlowerGoesToThePlanterWithThePlot()
	{
		Saved();
		Open();

		Tap("Sectors/Sector1/Plot1");
		Host.Seconds(0.6f);
		FlowerCell[] cells = Object.FindObjectOfType<FlowerPickerPopup>().GetComponentsInChildren<FlowerCell>();
		UICamera.Tap(Array.Find(cells, c => c.GetFlower().key == "Pink Daisy").gameObject);
		UICamera.Tap(Object.FindObjectOfType<PlantFlowerPopup>().yesButton);
		Host.Seconds(1f);

		Assert.Equal("Planter", Application.loadedLevelName);
		PlanterController planter = Object.FindObjectOfType<PlanterController>();
		// The planter is handed the same plot object the save holds, read through its private plot
		// field.
		Assert.Same(data.garden.sector1.plot1, typeof(PlanterController).GetField("plot", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(planter));
		Assert.Equal("Pink Daisy", planter.steps[0].flower.key);
	}

	[Fact]
	public void PlantedPlotOpensTheOverlayAndClosingRedrawsPlotAndBasket()
	{
		Saved();
		Open();

		Tap("Sectors/Sector1/Plot2");
		// The Garden UI hides while the overlay is open.
		Assert.False(At("UI").activeSelf);
		// The data is changed while the overlay is open, so closing must redraw from the data.
		data.garden.sector1.plot2.GetSlot(0).state = Slot.State.Cut;
		data.consolidatedBasket.SetFlower("Blue BellFlower", Flower.Color.Blue);
		Tap("Camera/ExpandedPlotOverlay(Clone)/CloseButton");
		Host.Seconds(1f);

		Assert.True(At("UI").activeSelf);
		Assert.Null(Object.FindObjectOfType<ExpandedPlotOverlay>());
		// Slot 0's cut state shows as a cut stem under Slot1 as its third child.
		Assert.Equal("CutStem(Clone)", At("Sectors/Sector1/Plot2/Planted/Slot1").transform.GetChild(2).name);
		Assert.NotNull(At("Basket/BlueSlot").GetComponentInChildren<ColorizablePart>());
	}

	[Fact]
	public void MarketOpensTheStoreAndCountsTheVisit()
	{
		Saved();
		Open();

		Tap("UI/MarketButton");

		Assert.NotNull(Object.FindObjectOfType<MerchandisingController>());
		// The visit is counted in the GUIDE_MARKET pref.
		Assert.Equal(1, ValPlayerPrefs.GetInt("GUIDE_MARKET"));
	}

	[Fact]
	public void VideoAnswersThereIsNoVideoOrNoInternet()
	{
		Saved();
		Open();

		Tap("UI/VideoButton");
		Assert.Equal("No video available right now. Please try again later.", Object.FindObjectOfType<LoadVideoPopup>().message.text);
		// The message popup is gone within 2.5 seconds.
		Host.Seconds(2.5f);
		Assert.Null(Object.FindObjectOfType<LoadVideoPopup>());

		Host.InternetReachability = NetworkReachability.NotReachable;
		Tap("UI/VideoButton");
		Assert.NotNull(Object.FindObjectOfType<NoInternetConnectionAvailablePopup>());
		// With no internet a different popup opens and the video popup does not.
		Assert.Null(Object.FindObjectOfType<LoadVideoPopup>());
	}

	[Fact]
	public void MapButtonGoesToTheMap()
	{
		Saved();
		Open();

		Tap("UI/MapButton");
		Host.Seconds(1f);

		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeIsSwallowedDuringTheTutorialAndGoesToTheMapAfter()
	{
		// A fresh save runs the tutorial.
		Open();

		Host.PressKey(KeyCode.Escape);
		Host.Seconds(1f);
		Assert.Equal("Garden", Application.loadedLevelName);

		// Setting the flag on the live data is enough; the next Escape leaves for the Map without
		// a reload.
		data.tutorialFinished = true;
		Host.PressKey(KeyCode.Escape);
		Host.Seconds(1f);
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void DecorationsShowForDefeatedNeighboursRewards()
	{
		Saved("CAVE", "MANSION");

		Open();

		// Each defeated neighbour's reward decoration shows; an undefeated one's stays hidden.
		Assert.True(At("Decorations/Reward_Cave").activeSelf);
		Assert.True(At("Decorations/Reward_Mansion").activeSelf);
		Assert.False(At("Decorations/Reward_Treehouse").activeSelf);
	}
}

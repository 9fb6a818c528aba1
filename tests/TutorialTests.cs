/*
 * Runs tutorial steps 1, 3, 5 and 7 of the Garden scene by tapping the tutorial's hint objects and
 * overlays, then checks the save. Open writes the step into the shared PlayerData before loading
 * the scene, so each test edits data first. Saved drops the loaded copy and reads the file again.
 * Tend, Sweep and TendThreePlots carry a plant, water and cut lesson over plots 1, 2 and 4, and
 * end by tapping the map button.
 */
using UnityEngine;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// The tutorial's Garden steps as GardenController runs them in the Garden set-up, each from the
/// save state its Init lays out: 1 cuts three plots, 3 and 5 plant, water and cut them, 7 visits
/// the market, buys the mystery flower and plants the Red Dahlia.
/// </summary>
public class TutorialTests : GameTest
{
	PlayerData data;

	public TutorialTests()
	{
		data = PlayerDataSerializer.GetPlayerData();
	}

	void Open(int step)
	{
		// Only steps past 1 count as already started, so step 1 opens on the intro with
		// tutorialStarted false.
		data.tutorialStarted = step > 1;
		data.currentTutorial = step;
		Host.LoadScene("Garden");
		Host.Frames(1);
	}

	static GameObject At(string path) { return Host.Find(path); }

	static void Tap(string path)
	{
		UICamera.Tap(At(path));
		Host.Frames(1);
	}

	/// <summary>The step's save, as read back from the file.</summary>
	PlayerData Saved()
	{
		// Dropping the loaded copy makes the next read come from the file, so assertions see only
		// what the step saved.
		ForgetLoadedPlayerData();
		return PlayerDataSerializer.GetPlayerData();
	}

	/// <summary>
	/// Taps the raised plot; buys seedlings until it is full and waters every slot when the lesson
	/// plants; cuts every slot and closes the overlay at the close hint.
	/// </summary>
	void Tend(string raisedPlot, Plot plot, bool plant)
	{
		Tap(raisedPlot);
		ExpandedPlotOverlay overlay = (ExpandedPlotOverlay)Object.FindObjectOfType(typeof(ExpandedPlotOverlay));
		Host.Seconds(2f);
		if (plant)
		{
			// One seedling goes in per tap, with 1.5 s for each to land, until GetEmptySlots
			// returns none.
			while (plot.GetEmptySlots().Count > 0)
			{
				UICamera.Tap(overlay.plantButton.gameObject);
				Host.Seconds(1.5f);
			}
			// Watering holds 80 frames on each slot, while cutting holds one.
			Sweep(overlay, overlay.waterButton, overlay.wateringPail.GetBoundsColliders()[0], 80);
		}
		Sweep(overlay, overlay.cutButton, overlay.shears.boundsCollider, 1);
		// The close hint must show once every slot is cut, before the overlay is closed.
		Assert.True(overlay.cutTutorial.closeTap.gameObject.activeInHierarchy);
		UICamera.Tap(overlay.closeButton);
		Host.Seconds(1f);
	}

	/// <summary>Drags the button's tool over each slot in turn, holding it there for the frames.</summary>
	static void Sweep(ExpandedPlotOverlay overlay, ExpandedPlotButton button, Collider tool, int frames)
	{
		UICamera.Press(button.gameObject, new Vector2(900f, 400f));
		// A small first move starts the drag before the tool is carried to the slots.
		UICamera.Drag(new Vector2(4f, 4f));
		foreach (ExpandedPlotSlot slot in overlay.GetComponentsInChildren<ExpandedPlotSlot>())
		{
			// This is the offset from the tool's collider centre to the slot's centre, so each
			// drag moves the tool onto the next slot.
			Vector3 d = slot.GetBounds().center - tool.bounds.center;
			UICamera.Drag(new Vector2(d.x, d.y));
			Host.Frames(frames);
		}
		UICamera.Release();
		Host.Seconds(1f);
	}

	void TendThreePlots(string helper, bool plant)
	{
		Sector sector = PlayerDataSerializer.GetPlayerData().garden.sector1;
		Tend("Tutorials/" + helper + "/tapFlowers1/Plot1", sector.plot1, plant);
		Host.Seconds(3f);
		Tend("Tutorials/" + helper + "/tapFlowers2/Plot2", sector.plot2, plant);
		Tend("Tutorials/" + helper + "/tapFlowers3/Plot4", sector.plot4, plant);
		Host.Seconds(3f);
		Assert.True(At("Tutorials/" + helper + "/tapPlay/Tap").activeInHierarchy);
		Tap("Tutorials/" + helper + "/tapPlay/MapButton");
		Host.Seconds(1f);
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void Step1CutsThePinkBlueAndYellowBloomsAndGoesToTheMap()
	{
		Open(1);
		for (int i = 0; i < 5; i++) Tap("Tutorials/TutorialHelperSecond/intro");
		Assert.True(At("Tutorials/TutorialHelperSecond/tapFlowers1/Tap").activeInHierarchy);
		Assert.NotNull(At("Tutorials/TutorialHelperSecond").GetComponent<AudioSource>().clip);

		TendThreePlots("TutorialHelperSecond", false);

		PlayerData saved = Saved();
		Assert.Equal(2, saved.currentTutorial);
		// A large yellow bloom fills two places in the basket.
		Assert.Equal(new[] { 5, 3, 8 }, new[] { saved.consolidatedBasket.pinkAmount, saved.consolidatedBasket.blueAmount, saved.consolidatedBasket.yellowAmount });
	}

	[Fact]
	public void Step3RefundsTheTutorialSeedlingsThenPlantsWatersAndCutsThreePlots()
	{
		data.realCoins = 150;
		data.tutorialFlower2Bought = 2;
		Open(3);
		// Two tutorial seedlings were bought before, so 150 coins become 200 on opening, a refund
		// of 25 each.
		Assert.Equal(200, data.realCoins);

		TendThreePlots("TutorialRevamp4", true);

		PlayerData saved = Saved();
		Assert.Equal(4, saved.currentTutorial);
		// The 200 coins are all spent by the time the step is saved.
		Assert.Equal(0, saved.realCoins);
		Assert.Equal(new[] { "CAVE" }, saved.defeatedNeighbors);
		Assert.Equal(new[] { 6, 6, 12 }, new[] { saved.consolidatedBasket.pinkAmount, saved.consolidatedBasket.blueAmount, saved.consolidatedBasket.yellowAmount });
	}

	[Fact]
	public void Step5PlantsWatersAndCutsThreePlotsAndSavesTheNeighbourGame()
	{
		data.realCoins = 200;
		// Starts with the 200 coins that step 3 holds after its refund.
		Open(5);

		TendThreePlots("TutorialHelperSixth", true);

		Assert.Equal(TutorialManager.Tutorial.Cloud_PlayMinigame, Saved().currentTutorial);
	}

	void ToTheMarket()
	{
		for (int i = 0; i < 4; i++) Tap("Tutorials/TutorialHelperTenth/intro");
		Assert.True(At("Tutorials/TutorialHelperTenth/tapMarket/Tap").activeInHierarchy);
	}

	[Fact]
	public void Step7VisitsTheMarketBuysTheMysteryFlowerAndPlantsTheRedDahlia()
	{
		data.realCoins = 50;
		Open(TutorialManager.Tutorial.BuyNewFlower);
		ToTheMarket();

		Tap("Tutorials/TutorialHelperTenth/tapMarket/MarketButton");
		// The market opens with the tutorial's dark-overlay hint on its close button, which is
		// tapped to leave.
		Assert.True(At("Camera/MerchandisingController(Clone)/CloseButton/TapWithDarkOverlay(Clone)").activeInHierarchy);
		Tap("Camera/MerchandisingController(Clone)/CloseButton");
		Tap("Tutorials/TutorialHelperTenth/tapMysteryFlowerMessage");
		Tap("Tutorials/TutorialHelperTenth/tapMysteryFlowerMessage");
		Tap("Tutorials/TutorialHelperTenth/tapMysteryFlower/MysteryFlowerButton");
		Host.Seconds(1f);
		// The popup's close button stays hidden until the mystery flower is opened.
		Assert.False(At("Camera/MysteryFlowerPopup(Clone)/CloseButton").activeSelf);
		Tap("Camera/MysteryFlowerPopup(Clone)/OpenMystery/OpenButton");
		Host.Seconds(8f);
		Tap("Camera/MysteryFlowerPopup(Clone)/CloseButton");
		Host.Seconds(1f);
		Tap("Tutorials/TutorialHelperTenth/tapEmptyPlotMessage");
		Tap("Tutorials/TutorialHelperTenth/tapEmptyPlotMessage");
		Tap("Tutorials/TutorialHelperTenth/tapEmptyPlot/Plot3");
		Host.Seconds(3f);
		Assert.True(At("Tutorials/TutorialHelperTenth/tapFlower/Tap(Clone)").activeInHierarchy);
		// Taps only the cell that holds the Red Dahlia; cells with no flower are skipped.
		foreach (FlowerCell cell in Object.FindObjectsOfType(typeof(FlowerCell)))
		{
			if (cell.GetFlower() != null && cell.GetFlower().key == "Red Dahlia") UICamera.Tap(cell.gameObject);
		}
		Host.Seconds(1f);
		// The No button's collider is off, so the plant prompt can only be accepted.
		Assert.False(At("Camera/FlowerPickerPopup(Clone)/PlantFlowerPopup/NoButton").GetComponent<Collider>().enabled);
		Tap("Camera/FlowerPickerPopup(Clone)/PlantFlowerPopup/YesButton");
		Host.Seconds(1f);

		Assert.Equal("Planter", Application.loadedLevelName);
		Assert.Equal("Red Dahlia", Object.FindObjectOfType<PlanterController>().steps[0].flower.key);
		PlayerData saved = Saved();
		Assert.Equal(1, saved.currentTutorialSubStep);
		// The 50 coins set at the start are gone by the save.
		Assert.Equal(0, saved.realCoins);
	}

	[Fact]
	public void Step7StartedAgainGivesBackTheMysteryFlowerBoughtBeforeTheQuitOnce()
	{
		// One mystery flower is counted as bought, as if the step was left after buying.
		data.tutorialMysteryFlowerBought = 1;
		Open(TutorialManager.Tutorial.BuyNewFlower);
		// Opening refunds it: the save shows 50 coins and a cleared counter.
		Assert.Equal(50, Saved().realCoins);
		Assert.Equal(0, Saved().tutorialMysteryFlowerBought);

		// Reopening from that save must not refund again, so coins stay at 50.
		data = Saved();
		Open(TutorialManager.Tutorial.BuyNewFlower);
		Assert.Equal(50, Saved().realCoins);
	}

	[Fact]
	public void LeavingAtTheMarketStepLeavesNoHintForAStoreOpenedElsewhere()
	{
		Open(TutorialManager.Tutorial.BuyNewFlower);
		ToTheMarket();

		// After leaving for the Map mid-step, a store opened from there must show no tutorial hint
		// on its close button.
		Host.LoadScene("Map");
		Host.Frames(1);
		StoreManager.ShowMerchandising("UnlockAll");

		Assert.Null(At("Camera/MerchandisingController(Clone)/CloseButton/TapWithDarkOverlay(Clone)"));
	}
}

/*
 * Tests the Planter scene by handing it a plot and a flower through SceneDataManager, as Open
 * does, then driving each planting step with fake presses, drags and taps over simulated time. The
 * constructor gives every test a save past the tutorial with 100 coins, and each test changes that
 * shared data before or after Open. Steps run in order: loosen, fertilize, hoe, scoop, seedling,
 * water and weeds, then the bloom popup. Next appears when a step is done, and skip or a helper
 * animal can spend coins to shorten a step.
 */
using UnityEngine;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// The Planter scene, opened with a plot and a flower as the Garden hands them over: each step's
/// tool, the helper animals, skipping, the market's helper unlock, the bloom and the way back, and
/// the tutorial's last step.
/// </summary>
public class PlanterTests : GameTest
{
	readonly PlayerData data;
	PlanterController controller;

	public PlanterTests()
	{
		// This data object is the one CoinManager and the scene read, so setting realCoins later
		// in a test changes the player's total.
		data = PlayerDataSerializer.GetPlayerData();
		data.tutorialStarted = true;
		data.tutorialFinished = true;
		data.realCoins = 100;
	}

	void Open()
	{
		// The plot must be set before the scene loads, because the controller reads it at start.
		SceneDataManager.Set("PlotToUpdate", data.garden.sector1.plot3);
		SceneDataManager.Set("SelectedFlower", FlowerDataManager.GetFlowerWithKey("Red Dahlia"));
		Host.LoadScene("Planter");
		Host.Frames(1);
		controller = Object.FindObjectOfType<PlanterController>();
	}

	T Step<T>(int index) where T : PlanterStep { return (T)controller.steps[index]; }

	bool NextShows { get { return controller.nextButton.activeSelf; } }

	/// <summary>Taps the button, then lets the daisy wipe to the next step.</summary>
	void TapAndWipe(GameObject button)
	{
		UICamera.Tap(button);
		// 0.6 seconds covers the wipe to the next step.
		Host.Seconds(0.6f);
	}

	/// <summary>Presses the object where it is and drags it by (dx, dy); a pixel is a world unit.</summary>
	static void Grab(Component tool, float dx, float dy)
	{
		Vector3 p = tool.transform.position;
		UICamera.Press(tool.gameObject, new Vector2(p.x + Screen.width / 2f, p.y + Screen.height / 2f));
		UICamera.Drag(new Vector2(dx, dy));
	}

	/// <summary>Rubs the held tool to and fro, one drag each frame.</summary>
	static void Rub(float seconds)
	{
		// Thirty drags per second, each in its own frame and alternating 4 right and 4 left.
		// Rub(2.5f) gives 75 drags.
		for (int i = 0; i < seconds * 30f; i++)
		{
			UICamera.Drag(new Vector2(i % 2 == 0 ? 4f : -4f, 0f));
			Host.Frames(1);
		}
	}

	/// <summary>Presses the step's soil once a second, a scoop each.</summary>
	static void Scoop(PlanterStep step, int times)
	{
		for (int i = 0; i < times; i++)
		{
			UICamera.Tap(step.gameObject);
			Host.Seconds(1.1f);
		}
	}

	[Fact]
	public void EveryToolPlantsTheFlowerThatBloomsInTheSavedPlotAndShowsInTheGarden()
	{
		Open();
		PlanterLoosenGround loosen = Step<PlanterLoosenGround>(0);
		Grab(loosen.shovel, 350f, -220f);
		// Held still over the ground it turns up dirt but adds no time.
		Host.Seconds(1f);
		Assert.True(loosen.dirtParent.childCount > 0);
		// Holding the tool still turns up dirt but leaves progress below 0.01.
		Assert.True(controller.progressBar.Value < 0.01f);
		Rub(2.5f);
		// 2.5 seconds of rubbing is not enough, and 5.1 seconds in total completes the step.
		Assert.False(NextShows);
		Rub(2.6f);
		UICamera.Release();
		Assert.True(NextShows);
		// Skip is hidden once the step is done, and so is the hint.
		Assert.False(controller.skipButton.activeSelf);
		Assert.False(loosen.hintLabel.transform.parent.gameObject.activeSelf);
		TapAndWipe(controller.nextButton);

		Grab(Step<PlanterPourFertilizer>(1).bucket, 350f, -220f);
		Host.Seconds(5.4f);
		UICamera.Release();
		Assert.True(NextShows);
		TapAndWipe(controller.nextButton);

		Grab(Step<PlanterDragHoe>(2).hoe, 0f, 0f);
		Rub(5.2f);
		UICamera.Release();
		Assert.True(NextShows);
		TapAndWipe(controller.nextButton);

		// Five scoops leave the step unfinished, and the sixth completes it.
		Scoop(controller.steps[3], 5);
		Assert.False(NextShows);
		Scoop(controller.steps[3], 1);
		Assert.True(NextShows);
		TapAndWipe(controller.nextButton);

		PlanterDragSeedling plant = Step<PlanterDragSeedling>(4);
		Grab(plant.seedling, 450f, -220f);
		UICamera.Release();
		// Dropping the seedling parents it to the hole.
		Assert.Same(plant.hole, plant.seedling.transform.parent);
		Scoop(plant, 6);
		Assert.True(NextShows);
		TapAndWipe(controller.nextButton);

		// The pail's stream over the planted seedling.
		Grab(Step<PlanterDragToWater>(5).wateringPail, 390f, -140f);
		Host.Seconds(5.4f);
		UICamera.Release();
		Assert.True(NextShows);
		// Twelve weeds, whose shares of progress summed one by one fell short of 1.
		Random.seed = 5;
		TapAndWipe(controller.nextButton);
		Assert.Equal(12, Step<PlanterSwipeWeeds>(6).weedParent.childCount);

		// The rake over each quarter of the weed field.
		Grab(Step<PlanterSwipeWeeds>(6).rake, 180f, -148f);
		// The drags add up, so the rake visits offsets (0,0), (260,0), (0,232) and (260,232) from
		// where it was grabbed, one quarter each.
		foreach (Vector2 move in new[] { new Vector2(0f, 0f), new Vector2(260f, 0f), new Vector2(-260f, 232f), new Vector2(260f, 0f) })
		{
			UICamera.Drag(move);
			Host.Seconds(2.2f);
		}
		UICamera.Release();
		Assert.True(NextShows);
		// The last Next opens the bloom popup at once, without the wipe.
		UICamera.Tap(controller.nextButton);
		Host.Frames(1);

		Assert.True(controller.bloomPopup.IsEnabled());
		Assert.False(NextShows);
		// Read back from the file, so the bloom is checked as it was saved.
		ForgetLoadedPlayerData();
		Plot saved = PlayerDataSerializer.GetPlayerData().garden.sector1.plot3;
		Assert.Equal("Red Dahlia", saved.flower);
		Assert.Equal(Slot.State.Bloom, saved.GetSlot(0).state);

		// The bloom popup's Next is tapped only after 8 seconds have passed.
		Host.Seconds(8f);
		UICamera.Tap(controller.bloomPopup.nextButton);
		Host.Seconds(1f);
		Assert.Equal("Garden", Application.loadedLevelName);
		Assert.True(Host.Find("Sectors/Sector1/Plot3/Planted").activeSelf);
	}

	[Fact]
	public void AHelperAnimalCostsCoinsAndDoesTheStepInHalfTheTime()
	{
		// Five coins are too few for the helper: the shortfall popup opens and the shovel stays
		// usable.
		data.realCoins = 5;
		Open();
		PlanterLoosenGround loosen = Step<PlanterLoosenGround>(0);

		UICamera.Tap(controller.helperAnimalButton.gameObject);
		Assert.NotNull(Object.FindObjectOfType<InsufficientCoinsPopup>());
		Assert.True(loosen.shovel.IsEnabled());
		Assert.Equal(5, CoinManager.GetTotal());

		data.realCoins = 15;
		UICamera.Tap(controller.helperAnimalButton.gameObject);
		Host.Frames(1);
		// 15 becomes 5, so the helper costs 10 here.
		Assert.Equal(5, CoinManager.GetTotal());
		Assert.False(controller.helperAnimalButton.gameObject.activeSelf);
		Assert.False(loosen.shovel.IsEnabled());
		Grab(loosen.gopher, 350f, -220f);
		// With the gopher, 2.6 seconds of rubbing completes the step that took about 5.1 seconds
		// by hand.
		Rub(2.6f);
		Assert.True(NextShows);
	}

	[Fact]
	public void TheDuckIsForSaleOnlyOnceTheSeedlingIsInTheHole()
	{
		Open();
		// Four skips reach the seedling step, where the duck button is disabled and scaled to
		// zero.
		for (int i = 0; i < 4; i++) TapAndWipe(controller.skipButton);
		PlanterDragSeedling plant = Step<PlanterDragSeedling>(4);
		Assert.False(controller.helperAnimalButton.isEnabled);
		Assert.Equal(Vector3.zero, controller.helperAnimalButton.transform.localScale);

		Grab(plant.seedling, 450f, -220f);
		UICamera.Release();
		Host.Frames(1);
		Assert.True(controller.helperAnimalButton.isEnabled);
		UICamera.Tap(controller.helperAnimalButton.gameObject);
		// The duck costs 50 of the 100 coins.
		Assert.Equal(50, CoinManager.GetTotal());

		// Each push of the duck covers two piles' worth.
		Scoop(plant, 2);
		Assert.False(NextShows);
		Scoop(plant, 1);
		Assert.True(NextShows);
	}

	[Fact]
	public void SkippingPaysForTheStepAndTheBloomLeavesByEscapeOnceItsNextShows()
	{
		data.realCoins = 65;
		Open();
		for (int i = 0; i < 6; i++) TapAndWipe(controller.skipButton);
		// Six skips take 60 of 65 coins, 10 each, and the same 60 appears in "spent_curr".
		Assert.Equal(5, CoinManager.GetTotal());
		Assert.Equal(60, ValPlayerPrefs.GetInt("spent_curr", 0));

		// The seventh skip fails with 5 coins, and the weeds step stays active.
		TapAndWipe(controller.skipButton);
		Assert.NotNull(Object.FindObjectOfType<InsufficientCoinsPopup>());
		Assert.True(controller.steps[6].gameObject.activeSelf);
		Assert.False(controller.bloomPopup.IsEnabled());

		data.realCoins = 10;
		UICamera.Tap(controller.skipButton);
		Host.Frames(1);
		Assert.True(controller.bloomPopup.IsEnabled());
		Assert.Equal(Slot.State.Bloom, data.garden.sector1.plot3.GetSlot(0).state);
		// Escape right after the bloom does nothing. After 7 more seconds it leaves for the
		// Garden.
		Host.PressKey(KeyCode.Escape);
		Host.Seconds(1f);
		Assert.Equal("Planter", Application.loadedLevelName);
		Host.Seconds(7f);
		Host.PressKey(KeyCode.Escape);
		Host.Seconds(1f);
		Assert.Equal("Garden", Application.loadedLevelName);
	}

	[Fact]
	public void UnlockHelpersOpensTheMarketAndOnlyAPaidUnlockGivesEveryHelperFree()
	{
		Open();
		UICamera.Tap(controller.unlockAllHelperAnimalsButton);
		MerchandisingController market = Object.FindObjectOfType<MerchandisingController>();
		UICamera.Tap(market.transform.Find("Products/HELPERS").gameObject);
		Host.Frames(1);
		// Tapping a product that is not owned unlocks nothing.
		Assert.False(data.unlockHelpers);
		Assert.True(Step<PlanterLoosenGround>(0).shovel.IsEnabled());

		IAPManager.SetOwnedForTest("HELPERS");
		UICamera.Tap(market.transform.Find("Products/HELPERS").gameObject);
		Host.Frames(1);
		Assert.True(Step<PlanterLoosenGround>(0).gopher.IsEnabled());
		Assert.False(controller.unlockAllHelperAnimalsButton.activeSelf);
		Assert.False(controller.helperAnimalButton.gameObject.activeSelf);
		// The paid unlock costs no coins: the total stays at 100.
		Assert.Equal(100, CoinManager.GetTotal());
	}

	[Fact]
	public void TheTutorialHintsEachStepAndFinishesWithTheBloom()
	{
		data.tutorialFinished = false;
		data.currentTutorial = TutorialManager.Tutorial.BuyNewFlower;
		data.currentTutorialSubStep = 1;
		Open();
		TutorialRevamp7 tutorial = controller.tutorialRevamp7;
		Assert.True(tutorial.stepTaps[0].gameObject.activeInHierarchy);
		// During the tutorial, escape does not leave the Planter.
		Host.PressKey(KeyCode.Escape);
		Host.Seconds(1f);
		Assert.Equal("Planter", Application.loadedLevelName);

		for (int i = 0; i < 4; i++) TapAndWipe(controller.skipButton);
		Assert.False(tutorial.stepTaps[0].gameObject.activeSelf);
		Assert.True(tutorial.seedlingTap.gameObject.activeInHierarchy);
		PlanterDragSeedling plant = Step<PlanterDragSeedling>(4);
		Grab(plant.seedling, 450f, -220f);
		UICamera.Release();
		Assert.False(tutorial.seedlingTap.gameObject.activeSelf);
		Assert.True(tutorial.hoeTap.gameObject.activeSelf);
		Scoop(plant, 6);
		Assert.False(tutorial.hoeTap.gameObject.activeSelf);
		Assert.True(tutorial.nextTap.gameObject.activeSelf);
		TapAndWipe(controller.nextButton);
		Assert.False(tutorial.nextTap.gameObject.activeSelf);
		Assert.True(tutorial.stepTaps[5].gameObject.activeSelf);

		TapAndWipe(controller.skipButton);
		// Skipping the watering step leaves the tutorial unfinished, and skipping the weeds
		// finishes it.
		Assert.False(PlayerDataSerializer.Deserialize().tutorialFinished);
		UICamera.Tap(controller.skipButton);
		Assert.True(PlayerDataSerializer.Deserialize().tutorialFinished);
	}
}

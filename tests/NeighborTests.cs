/*
 * Tests the Neighbor scene through its UI, with fake input and simulated time. Visit puts the
 * neighbour key and a Basket into SceneDataManager before the scene loads, and Start then finds
 * the NeighborGameController that the other helpers use. Drop simulates a press, drag and release
 * from a basket slot to a lane's highlight, then waits out the turn. Clouds reads what is shown in
 * a lane, while game.neighborGame gives the rule state. PlayToWin uses both to clear the board.
 */
using System.Collections.Generic;

using UnityEngine;
using Xunit;

/// <summary>
/// The Neighbor scene as its set-up joins it: a visit from the Map with a neighbour and a basket,
/// flowers dragged from the basket onto the lanes, the win, the loss, the out-of-flowers and
/// missing-colours popups, leaving for the Map, and the tutorial's step 6.
/// </summary>
public class NeighborTests : GameTest
{
	NeighborGameController game;

	/// <summary>Visits the neighbour with a basket of key, amount pairs, as the Map's popup hands them on.</summary>
	void Visit(string neighbor, params object[] flowers)
	{
		Basket basket = new Basket();
		// The params list alternates key and amount, so pair i fills slot i. For example, ("Pink
		// Daisy", 6, "Blue BellFlower", 6) fills slots 0 and 1.
		for (int i = 0; i < flowers.Length / 2; i++) basket.SetFlowerToSlot((string)flowers[2 * i], i, (int)flowers[2 * i + 1]);
		SceneDataManager.Set("SelectedNeighbor", neighbor);
		SceneDataManager.Set("Basket", basket);
		Start();
	}

	void Start()
	{
		// One frame after loading lets the scene's objects start, so the controller can be found.
		Host.LoadScene("Neighbor");
		Host.Frames(1);
		game = Object.FindObjectOfType<NeighborGameController>();
	}

	/// <summary>Drags the flower of the slot (from 1) onto the middle of the lane (0 to 2), lets it go and waits for the turn.</summary>
	void Drop(int slot, int lane, float wait = 4f)
	{
		GameObject s = Host.Find("Basket/Slot" + slot);
		Vector3 from = s.transform.position, to = game.regions[lane].highlight.transform.position;
		// World position plus half the screen gives the screen point, with world units counted as
		// pixels from the screen's centre.
		UICamera.Press(s, new Vector2(Screen.width / 2f + from.x, Screen.height / 2f + from.y));
		Host.Frames(3);
		// The drag is the world offset from the slot to the lane's highlight.
		UICamera.Drag(new Vector2(to.x - from.x, to.y - from.y));
		Host.Frames(1);
		UICamera.Release();
		Host.Seconds(wait);
	}

	List<GloomCloud> Clouds(int lane)
	{
		// Passing false leaves out inactive clouds, so only the clouds in play are counted.
		return new List<GloomCloud>(game.regions[lane].GetComponentsInChildren<GloomCloud>(false));
	}

	/// <summary>Drops the lane's flower (slot N for lane N-1) on the first lane with a cloud until none is left.</summary>
	void PlayToWin()
	{
		// At most 12 drops, so a game that does not end cannot loop forever.
		for (int turn = 0; turn < 12 && game.neighborGame.GetProgress() < 1f; turn++)
		{
			// Slots are numbered from 1 and lanes from 0, so lane N takes slot N+1's flower.
			int lane = Clouds(0).Count > 0 ? 0 : Clouds(1).Count > 0 ? 1 : 2;
			Drop(lane + 1, lane);
		}
	}

	static bool Shown(string path)
	{
		GameObject go = Host.Find(path);
		return go != null && go.activeInHierarchy;
	}

	[Fact]
	public void TheMatchStartsAfterTheGreetingWithTheFirstCloud()
	{
		Visit("MANSION", "Pink Daisy", 6, "Blue BellFlower", 6, "Yellow CallaLily", 6);
		Assert.Empty(Clouds(0));

		// The first cloud appears only after about a second of greeting.
		Host.Seconds(1f);

		Assert.Single(Clouds(0));
		Assert.True(Clouds(0)[0].IsMedium());
		// The visit counts as soon as the match starts.
		Assert.Equal(1, PlayerDataSerializer.GetPlayerData().neighborVisits);
	}

	[Fact]
	public void ALanesColourDissolvesWhitePushesBackAndAWrongColourBouncesBack()
	{
		Visit("MANSION", "Pink Daisy", 2, "Blue BellFlower", 1, "Yellow CallaLily", 1, "White Daisy", 1);
		Host.Seconds(1f);
		GloomCloud cloud = Clouds(0)[0];

		// The press is held for frames before the drag, and the flower still leaves the basket once.
		Drop(1, 0);
		Assert.True(cloud.IsSmall());
		Assert.True(game.neighborGame.HasCloudInRegionPastIndex(NeighborGame.Region.A, 1));
		// Two Pink Daisies were given, so slot 1 still shows a flower after one drop.
		Assert.True(Host.Find("Basket/Slot1").transform.GetChild(0).gameObject.activeSelf);

		// Slot 4 holds the White Daisy. After 1.5 seconds the cloud is frozen at the lane's start,
		// and only later is it shown not to be past index 1.
		Drop(4, 0, 1.5f);
		Assert.True(cloud.IsFrozen());
		Assert.Equal(game.regions[0].GetStartPosition(), cloud.transform.localPosition);
		Host.Seconds(2.5f);
		Assert.False(game.neighborGame.HasCloudInRegionPastIndex(NeighborGame.Region.A, 1));

		// Slot 2's blue flower on the pink lane is a wrong colour: the cloud keeps its size and
		// the flower returns to its slot.
		Drop(2, 0, 0.5f);
		Assert.Equal("Oops - wrong color.", game.messageDisplay.label.text);
		Assert.True(Shown("UI/MessageDisplay"));
		Assert.True(cloud.IsSmall());
		Host.Seconds(3f);
		Assert.False(Shown("UI/MessageDisplay"));
		Assert.True(Host.Find("Basket/Slot2").transform.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void ClearingEveryCloudWinsAndTheDialogLeavesForTheMapWithTheWinRecorded()
	{
		Visit("MANSION", "Pink Daisy", 6, "Blue BellFlower", 6, "Yellow CallaLily", 6);
		Host.Seconds(1f);

		PlayToWin();
		Host.Seconds(4f);

		Assert.True(Shown("UI/YouWinDialog/Name"));
		Assert.Equal("The Mansion", game.youWinDialog.nameLabel.text);
		Assert.False(Shown("UI/MapButton"));
		Assert.Equal(true, SceneDataManager.Get("WonLastGame"));
		// Winning against the mansion moves currentNeighbor to 1.
		Assert.Equal(1, PlayerDataSerializer.GetPlayerData().currentNeighbor);
		UICamera.Tap(Host.Find("UI/YouWinDialog/CloseButton"));
		Host.Seconds(1f);
		Assert.Equal("Map", Application.loadedLevelName);
		// Leaving after a win clears the Basket from the scene data.
		Assert.Null(SceneDataManager.Get("Basket"));
	}

	[Fact]
	public void CloudsPastTheEndOfTwoLanesLoseOnceAndTheDialogPlaysAgain()
	{
		Neighbor treehouse = NeighborDataManager.GetNeighborWithKey("TREEHOUSE");
		int spaces = treehouse.spaces, hp = treehouse.minCloudStrength;
		float chance2 = treehouse.spawnChance2, chance3 = treehouse.spawnChance3;
		// Two spaces, strong clouds and certain spawns make the lanes overflow within two drops.
		treehouse.spaces = 2;
		treehouse.minCloudStrength = 5;
		treehouse.spawnChance2 = treehouse.spawnChance3 = 1f;
		try
		{
			// Three clouds a turn, which no flower clears before they pass the second space.
			Visit("TREEHOUSE", "Red Tulip", 6, "Yellow Daisy", 6, "Blue BellFlower", 6);
			Host.Seconds(1f);
			Drop(1, 0);
			Drop(1, 0);
			Host.Seconds(3f);
		}
		finally
		{
			// The neighbour object from NeighborDataManager is changed in place, so its values are
			// restored even if the visit throws.
			treehouse.spaces = spaces;
			treehouse.minCloudStrength = hp;
			treehouse.spawnChance2 = chance2;
			treehouse.spawnChance3 = chance3;
		}

		// Clouds pass the end in two lanes, but the "cgls" count is 1 and last_mini is "Failed",
		// so the loss is recorded once.
		Assert.Equal(1, ValPlayerPrefs.GetInt("cgls", 0));
		Assert.Equal("Failed", ValPlayerPrefs.GetString("last_mini", ""));
		Assert.True(Shown("UI/YouLoseDialog/RetryButton"));
		Assert.True(Shown("UI/YouLoseDialog/GoToMapButton"));
		UICamera.Tap(Host.Find("UI/YouLoseDialog/RetryButton"));
		Host.Seconds(1.5f);
		Assert.Equal("Neighbor", Application.loadedLevelName);
		// Retry reloads the Neighbor scene, so a new controller replaces the old one.
		Assert.NotSame(game, Object.FindObjectOfType<NeighborGameController>());
	}

	[Fact]
	public void RunningOutOfALanesColourShowsThePopupWhosePlayAgainCostsCoins()
	{
		// 50 coins, and the play-again price of 20, leave the 30 checked below.
		CoinManager.AddReal(50);
		Visit("MANSION", "Pink Daisy", 1, "Blue BellFlower", 1, "Yellow CallaLily", 1);
		Host.Seconds(1f);

		Drop(1, 0);

		Assert.True(Shown("UI/OutOfFlowersPopup/Price"));
		Assert.Equal("20", game.outOfFlowersPopup.playAgainPrice.text);
		UICamera.Tap(Host.Find("UI/OutOfFlowersPopup/PlayAgainButton"));
		Host.Seconds(1.5f);
		Assert.Equal(30, CoinManager.GetTotal());
		Assert.NotSame(game, Object.FindObjectOfType<NeighborGameController>());
		// Playing again keeps the Basket for the new match.
		Assert.NotNull(SceneDataManager.Get("Basket"));
	}

	[Fact]
	public void ABasketMissingAColourShowsThePopupAndTheMapButtonLeavesAtOnce()
	{
		Visit("MANSION", "Pink Daisy", 3, "Blue BellFlower", 3);
		Host.Seconds(2f);

		// Yellow is missing from the basket, yet the label names all three colours the neighbour
		// needs.
		Assert.Equal("Pink, Blue, Yellow\nflowers needed.", Object.FindObjectOfType<NeighborController>().missingColorsLabel.text);
		Assert.Empty(Clouds(0));
		// No clouds appear and no visit is counted while colours are missing.
		Assert.Equal(0, PlayerDataSerializer.GetPlayerData().neighborVisits);
		UICamera.Tap(Host.Find("UI/MissingColorsPopup/CloseButton"));
		Assert.False(Shown("UI/MissingColorsPopup"));
		UICamera.Tap(Host.Find("UI/MapButton"));
		Host.Seconds(1f);
		Assert.Equal("Map", Application.loadedLevelName);
		// Leaving from the missing-colours state keeps the Basket, unlike leaving through the
		// confirm popup.
		Assert.NotNull(SceneDataManager.Get("Basket"));
	}

	[Fact]
	public void TheMapButtonAsksToConfirmLeaving()
	{
		Visit("MANSION", "Pink Daisy", 6, "Blue BellFlower", 6, "Yellow CallaLily", 6);
		Host.Seconds(1f);

		UICamera.Tap(Host.Find("UI/MapButton"));
		UICamera.Tap(Host.Find("UI/ConfirmExitPopup/NoButton"));
		Host.Seconds(1f);
		Assert.False(Shown("UI/ConfirmExitPopup"));
		Assert.Equal("Neighbor", Application.loadedLevelName);

		UICamera.Tap(Host.Find("UI/MapButton"));
		UICamera.Tap(Host.Find("UI/ConfirmExitPopup/YesButton"));
		Host.Seconds(1f);
		Assert.Equal("Map", Application.loadedLevelName);
		Assert.Null(SceneDataManager.Get("Basket"));
	}

	[Fact]
	public void TutorialStepSixHintsEachLaneAndItsWinMovesOnToBuyingAFlower()
	{
		PlayerData data = PlayerDataSerializer.GetPlayerData();
		data.tutorialStarted = true;
		data.currentTutorial = TutorialManager.Tutorial.Cloud_PlayMinigame;
		// Saved before the scene loads, so the tutorial step is read from the file.
		PlayerDataSerializer.Serialize();
		Start();
		Host.Seconds(2f);

		Assert.True(Shown("Tutorials/TutorialHelperEighth/dragRegionA/Drag/Finger"));
		// Only slot 1 can be dragged during this tutorial hint.
		Assert.True(Host.Find("Basket/Slot1").collider.enabled);
		Assert.False(Host.Find("Basket/Slot2").collider.enabled);
		Assert.False(Shown("UI/MapButton"));
		Drop(1, 0);
		Drop(1, 0);
		// After two drops the hint moves to lane B and slot 1 is disabled.
		Assert.True(Shown("Tutorials/TutorialHelperEighth/dragRegionB"));
		Assert.False(Host.Find("Basket/Slot1").collider.enabled);

		PlayToWin();
		Host.Seconds(4f);
		Assert.True(Shown("Tutorials/TutorialHelperEighth/tapMap/Tap"));
		UICamera.Tap(Host.Find("UI/YouWinDialog/CloseButton"));
		Host.Seconds(1f);
		Assert.Equal("Map", Application.loadedLevelName);
		// The data is read again from the save file, so the tutorial step is checked as it was
		// saved.
		ForgetLoadedPlayerData();
		Assert.Equal(TutorialManager.Tutorial.BuyNewFlower, PlayerDataSerializer.GetPlayerData().currentTutorial);
	}
}

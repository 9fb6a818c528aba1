/*
 * Opens the Map scene and checks its houses, panning, neighbour popup, visit, won-visit rewards,
 * the way home, the current neighbour's conversation and tutorial steps 2 and 4. The constructor
 * prepares a save past the tutorial with the MANSION as current neighbour, its conversation marked
 * as played, and CAVE defeated. Changes to the shared data before Open reach the scene without
 * saving, and Open fetches the data again after loading. Some tests set SceneDataManager values
 * beforehand to stand for a return from the Neighbor scene, and ForgetLoadedPlayerData forces the
 * saved file to be read back to check what was written.
 */
using UnityEngine;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// The Map scene as the example opens it (the set-up in Scenes, run by MapController): the houses,
/// panning, the neighbour popup and its visit, a won visit's record, the way home, the neighbour's
/// conversation and the tutorial's steps 2 and 4.
/// </summary>
public class MapTests : GameTest
{
	PlayerData data;

	public MapTests()
	{
		data = PlayerDataSerializer.GetPlayerData();
		data.tutorialStarted = true;
		data.tutorialFinished = true;
		// Neighbour index 1 is the MANSION, as DefinitionTests checks.
		data.currentNeighbor = 1;
		// Marking the conversation as played keeps it from covering the map; the conversation test
		// sets this back to false.
		data.neighborConversationPlayed = true;
		data.defeatedNeighbors.Add("CAVE");
	}

	void Open()
	{
		Host.LoadScene("Map");
		Host.Frames(1);
		data = PlayerDataSerializer.GetPlayerData();
	}

	static GameObject At(string path) { return Host.Find(path); }

	static void Tap(string path)
	{
		UICamera.Tap(Host.Find(path));
		Host.Frames(1);
	}

	static MapNeighborPopup Popup() { return Object.FindObjectOfType<MapNeighborPopup>(); }

	/// <summary>
	/// A checkmark counts as shown only at exactly unit scale; the won-visit test sees it reach
	/// that after the celebration.
	/// </summary>
	static bool Checked(string house) { return At("Houses/" + house + "/Checkmark").transform.localScale == Vector3.one; }

	/// <summary>Taps through every message of the conversation showing now.</summary>
	static void ClickThrough()
	{
		// At most 8 taps, so a conversation that never closes cannot keep the loop running.
		for (int i = 0; i < 8 && At("Camera/Conversation").activeSelf; i++) Tap("Camera/Conversation");
	}

	[Fact]
	public void DefeatedNeighboursHousesShowTheirCheckmark()
	{
		Open();
		Host.Seconds(0.5f);

		Assert.True(Checked("CAVE"));
		Assert.False(Checked("MANSION"));
		Assert.False(Checked("Home"));
	}

	[Fact]
	public void DraggingPansTheMapAndReleaseEasesItBackIntoBounds()
	{
		Open();
		Transform cam = Camera.main.transform;

		UICamera.Press(At("MapController"), new Vector2(500f, 400f));
		UICamera.Drag(new Vector2(-300f, 100f));
		// The camera moves opposite to the drag: a drag of (-300, 100) moves it to (300, -100).
		Assert.Equal(new Vector3(300f, -100f, -1000f), cam.localPosition);
		UICamera.Drag(new Vector2(-400f, 0f));
		// The second drag takes x to 700, past the bound, before the release.
		UICamera.Release();
		Host.Seconds(0.3f);

		// The map is two screens wide: the camera stops half a screen from the middle.
		Assert.Equal(new Vector3(512f, -100f, -1000f), cam.localPosition);
	}

	[Fact]
	public void HouseOpensItsNeighboursPopupAndVisitHandsNeighbourAndBasketToTheNeighborScene()
	{
		data.consolidatedBasket.SetFlower("Pink Daisy", Flower.Color.Pink);
		data.consolidatedBasket.AddAmount(Flower.Color.Pink, 4);
		data.consolidatedBasket.SetFlower("Red Dahlia", Flower.Color.Red);
		data.consolidatedBasket.AddAmount(Flower.Color.Red, 2);
		Open();

		Tap("Houses/MANSION");
		Host.Seconds(3f);
		Assert.True(At("Houses/MANSION/Overlay").activeSelf);
		Assert.Equal("The Mansion", Popup().nameLabel.text);
		// The popup's second colour indicator shows blue, one of the colours the mansion needs.
		Assert.Equal((Color)Flower.GetColorForFlowerColor(Flower.Color.Blue), Popup().colorIndicator.sprites[1].color);
		// Pink is 4 of the 6 the mansion needs at least, blue and yellow none: (4/6 x 0.5) / 3.
		Assert.Equal(0.5f / 3f * 4f / 6f, Popup().meter.gauge.needle.localEulerAngles.z / -180f + 0.5f, 3);
		Tap("Camera/MapNeighborPopup(Clone)/VisitButton");
		Host.Seconds(1f);

		Assert.Equal("Neighbor", Application.loadedLevelName);
		Assert.Equal("MANSION", SceneDataManager.Get("SelectedNeighbor"));
		Basket basket = (Basket)SceneDataManager.Get("Basket");
		Assert.Equal(4, basket.GetFlowerAmount("Pink Daisy"));
		// Red is not among the mansion's colours, so the basket handed to the Neighbor scene
		// reports -1 for the red flower instead of its 2.
		Assert.Equal(-1, basket.GetFlowerAmount("Red Dahlia"));
	}

	[Fact]
	public void ClosingThePopupDeselectsTheHouseAndWinsNothing()
	{
		Open();
		Tap("Houses/MANSION");
		bool? won = null;
		Popup().closed += delegate(MapNeighborPopup popup, string key, bool win) { won = win; };

		Tap("Camera/MapNeighborPopup(Clone)/CloseButton");

		// Closing raises the closed event with win false.
		Assert.False(won);
		Assert.Null(Popup());
		Assert.False(At("Houses/MANSION/Overlay").activeSelf);
		Assert.DoesNotContain("MANSION", data.defeatedNeighbors);

		// Escape closes an open popup first and leaves the Map up.
		Tap("Houses/MANSION");
		Host.PressKey(KeyCode.Escape);
		Host.Seconds(1f);
		Assert.Null(Popup());
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void LockedNeighboursHouseOpensOnlyOnceTheMapIsUnlocked()
	{
		Open();
		Tap("Houses/ISLAND");
		Assert.Null(Popup());
		// A locked house's colour indicator uses the Grayscale shader.
		Assert.Equal("Grayscale", At("Houses/ISLAND/ColorIndicator/Color1").renderer.material.shader.name);

		// The flag is set on the live data and reaches the reopened scene without a save.
		data.unlockMap = true;
		Open();
		Tap("Houses/ISLAND");
		Assert.Equal("The Island", Popup().nameLabel.text);
	}

	[Fact]
	public void WonVisitComesBackRecordedPaidOnceAndCelebrated()
	{
		SceneDataManager.Set("SelectedNeighbor", "MANSION");
		// These values stand for a return from a won visit to the MANSION.
		SceneDataManager.Set("WonLastGame", true);

		Open();

		Assert.Contains("MANSION", data.defeatedNeighbors);
		// The first win over the MANSION pays 450 coins.
		Assert.Equal(450, data.realCoins);
		Assert.NotNull(At("Houses/MANSION/House/Map_HouseComplete_Fireworks(Clone)"));
		// The checkmark only appears after the celebration, 3.5 seconds later.
		Assert.False(Checked("MANSION"));
		Host.Seconds(3.5f);
		Assert.True(Checked("MANSION"));
		ForgetLoadedPlayerData();
		Assert.Equal(450, PlayerDataSerializer.GetPlayerData().realCoins);

		// Coming back from the Garden pays nothing more; a win over a defeated neighbour pays less.
		Open();
		// The second Open uses the scene values already consumed, so nothing more is paid.
		Assert.Equal(450, data.realCoins);
		SceneDataManager.Set("SelectedNeighbor", "CAVE");
		SceneDataManager.Set("WonLastGame", true);
		Open();
		// A win over the already defeated CAVE pays 10 (450 to 460).
		Assert.Equal(460, data.realCoins);
		// CAVE, defeated since the constructor, is not added a second time.
		Assert.Single(data.defeatedNeighbors.FindAll(k => k == "CAVE"));
	}

	[Fact]
	public void VisitAfterTheTutorialGoesToTheNeighborSceneEvenWithABasketThatMeetsTheNeeds()
	{
		data.consolidatedBasket.SetFlower("Pink Daisy", Flower.Color.Pink);
		data.consolidatedBasket.AddAmount(Flower.Color.Pink, 12);
		data.consolidatedBasket.SetFlower("Blue BellFlower", Flower.Color.Blue);
		data.consolidatedBasket.AddAmount(Flower.Color.Blue, 12);
		data.consolidatedBasket.SetFlower("Yellow CallaLily", Flower.Color.Yellow);
		data.consolidatedBasket.AddAmount(Flower.Color.Yellow, 12);
		Open();

		Tap("Houses/MANSION");
		Tap("Camera/MapNeighborPopup(Clone)/VisitButton");
		Host.Seconds(1f);

		Assert.Equal("Neighbor", Application.loadedLevelName);
		// After the tutorial, a visit is played in the Neighbor scene and does not record a win on
		// the map.
		Assert.DoesNotContain("MANSION", data.defeatedNeighbors);
	}

	[Fact]
	public void HomeAndEscapeGoBackToTheGarden()
	{
		Open();
		Tap("Houses/Home");
		Host.Seconds(1f);
		Assert.Equal("Garden", Application.loadedLevelName);

		Open();
		Host.PressKey(KeyCode.Escape);
		Host.Seconds(1f);
		Assert.Equal("Garden", Application.loadedLevelName);
	}

	[Fact]
	public void CurrentNeighboursConversationIsClickedThroughOnce()
	{
		data.neighborConversationPlayed = false;
		Open();

		Assert.True(At("Camera/Conversation").activeSelf);
		Host.Seconds(3f);
		// The conversation shows the current neighbour's lines after 3 seconds.
		Assert.Equal("A gloom has settled over my mansion. Only flowers can lift it.", At("Camera/Conversation/Neighbor/Mansion(Clone)/SpeechBubbleParent/SpeechBubbleRight(Clone)/Text").GetComponent<tk2dTextMesh>().text);
		ClickThrough();

		Assert.False(At("Camera/Conversation").activeSelf);
		ForgetLoadedPlayerData();
		// Reading the file back shows the played flag was saved.
		Assert.True(PlayerDataSerializer.GetPlayerData().neighborConversationPlayed);
		Open();
		Assert.False(At("Camera/Conversation").activeSelf);
	}

	/// <summary>A save at the tutorial's step; the step's Init lays out the rest.</summary>
	void AtTutorialStep(int step)
	{
		data.tutorialFinished = false;
		// Only the data is set; nothing is saved or reloaded.
		data.currentTutorial = step;
	}

	[Theory]
	[InlineData(2, "TutorialRevamp3", "Cave", "CAVE", 200)]
	[InlineData(4, "TutorialRevamp5", "Mansion", "MANSION", 450)]
	public void TutorialStepWinsItsNeighbourOnTheMapHearsItsThanksAndGoesHome(int step, string helper, string target, string key, int coins)
	{
		AtTutorialStep(step);
		Open();
		Host.Seconds(0.5f);
		string tutorial = "Camera/Tutorials/" + helper + "/";

		Assert.True(At(tutorial + "tap" + target + "/Tap").activeInHierarchy);
		Tap(tutorial + "tap" + target + "/" + key);
		Assert.False(At(tutorial + "tap" + target).activeSelf);
		Assert.NotNull(At("Houses/" + key));
		Tap("Camera/MapNeighborPopup(Clone)/VisitButton");

		// The expected list is the first step / 2 keys: step 2 gives CAVE alone, without a second
		// CAVE, and step 4 gives CAVE and MANSION.
		Assert.Equal(new[] { "CAVE", "MANSION" }[..(step / 2)], data.defeatedNeighbors);
		// During the tutorial the visit wins on the map and pays at once: 200 for the Cave, 450
		// for the Mansion.
		Assert.Equal(coins, data.realCoins);
		// Six seconds let the thanks conversation appear.
		Host.Seconds(6f);
		Assert.Equal("The gloom is gone! Thank you for the flowers.", At("Camera/Conversation/Neighbor/" + target + "(Clone)/SpeechBubbleParent/SpeechBubbleRight(Clone)/Text").GetComponent<tk2dTextMesh>().text);
		ClickThrough();
		Assert.True(At(tutorial + "tapHome/Tap").activeInHierarchy);
		// Home is tapped through the tutorial's raised copy of the house.
		Tap(tutorial + "Raised/Home");
		Host.Seconds(1f);

		Assert.Equal("Garden", Application.loadedLevelName);
		ForgetLoadedPlayerData();
		// Reading the file back shows the next step was saved.
		Assert.Equal(step + 1, PlayerDataSerializer.GetPlayerData().currentTutorial);
	}

	[Theory]
	[InlineData(2)]
	[InlineData(4)]
	public void LeavingTheMapDuringATutorialStepSavesTheNextStepAndLeavesNoPopupListener(int step)
	{
		AtTutorialStep(step);
		Open();

		Host.PressKey(KeyCode.Escape);
		Host.Seconds(1f);

		Assert.Equal("Garden", Application.loadedLevelName);
		ForgetLoadedPlayerData();
		Assert.Equal(step + 1, PlayerDataSerializer.GetPlayerData().currentTutorial);
		// GameTest clears this listener before each test, so null here means the Map scene removed
		// the one it added when it was left.
		Assert.Null(MapNeighborPopup.mapNeighborPopupCreated);
	}
}

/*
 * Drives the expanded plot overlay through simulated taps, presses and drags, and checks the
 * results against the shared PlayerData. Open plants the first plot with chosen slot states, opens
 * the Garden, taps the plot, and keeps the overlay and the plot for the test. Part, View, Tap,
 * PickUp and MoveOver find the overlay's children by path or index and move a picked-up tool over
 * a slot. The tests then read coins, slot states and overlay parts, and the closed flag set by
 * onClose.
 */
using UnityEngine;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// The expanded plot overlay, opened by tapping a planted plot in the Garden scene: buying
/// seedlings, the pail, the dalmatian, the shears, the rototiller, closing and its tutorial parts.
/// </summary>
public class ExpandedPlotTests : GameTest
{
	/// <summary>
	/// This is the object the game itself reads and writes, so a change made here after Open, such
	/// as coins set to 7, is what closing saves.
	/// </summary>
	readonly PlayerData data;
	Plot plot;
	ExpandedPlotOverlay overlay;
	/// <summary>
	/// Set only by the onClose handler that Open subscribes.
	/// </summary>
	bool closed;

	public ExpandedPlotTests()
	{
		data = PlayerDataSerializer.GetPlayerData();
		data.tutorialStarted = true;
		// Starting past the tutorial keeps tutorial steps out of most tests; the coins-popup test
		// sets tutorialFinished back to false.
		data.tutorialFinished = true;
	}

	/// <summary>Plants sector 1's first plot, opens the Garden and taps the plot.</summary>
	void Open(params Slot.State[] states)
	{
		data.garden.sector1.plot1.flower = "Pink Daisy";
		// Each state goes to the slot with the same index; slots past the array keep their saved
		// state.
		for (int i = 0; i < states.Length; i++) data.garden.sector1.plot1.GetSlot(i).state = states[i];
		Host.LoadScene("Garden");
		Host.Frames(1);
		// A tutorial step may have laid out a new garden.
		plot = data.garden.sector1.plot1;
		GardenController garden = (GardenController)Object.FindObjectOfType(typeof(GardenController));
		// Taps the view of sector 1's first plot, the one whose data was set above.
		UICamera.Tap(garden.sectorControllers[0].plots[0].gameObject);
		overlay = (ExpandedPlotOverlay)Object.FindObjectOfType(typeof(ExpandedPlotOverlay));
		// Subscribed right after the overlay is found, so a close later in the test sets the flag.
		overlay.onClose += delegate { closed = true; };
		// Waits 1.2 seconds so the overlay is ready before the test acts.
		Host.Seconds(1.2f);
	}

	/// <summary>
	/// Transform.Find returns null for a missing path, so a wrong path throws here.
	/// </summary>
	GameObject Part(string path) { return overlay.transform.Find(path).gameObject; }

	/// <summary>
	/// The index follows the order GetComponentsInChildren returns, which the tests take as the
	/// slot index.
	/// </summary>
	ExpandedPlotSlot View(int slot) { return overlay.GetComponentsInChildren<ExpandedPlotSlot>()[slot]; }

	void Tap(string path) { UICamera.Tap(Part(path)); }

	/// <summary>Drags from the button, which hands the touch to its tool.</summary>
	void PickUp(string button)
	{
		UICamera.Press(Part(button), new Vector2(900f, 400f));
		// A small drag of (4, 4) is enough to pass the touch to the tool; after this, later drags
		// move the tool.
		UICamera.Drag(new Vector2(4f, 4f));
	}

	void MoveOver(Collider tool, int slot)
	{
		// The offset between the slot's centre and the tool collider's centre becomes the drag
		// delta; z is dropped.
		Vector3 d = View(slot).GetBounds().center - tool.bounds.center;
		UICamera.Drag(new Vector2(d.x, d.y));
	}

	[Fact]
	public void BuyingASeedlingPlantsTheFirstEmptySlotForItsCost()
	{
		data.realCoins = 30;
		Open(Slot.State.Bud, Slot.State.Bud);
		// With slots 0 and 1 as buds, slot 2 is the first empty one and shows the price tag.
		Assert.True(View(2).priceTag.activeSelf);

		Tap("PlantButton");
		Host.Seconds(1.5f);

		// 30 coins down to 5 makes the seedling cost 25.
		Assert.Equal(5, data.realCoins);
		Assert.Equal(Slot.State.Bloom, plot.GetSlot(2).state);
		// Only one slot is planted; the next one stays a hole.
		Assert.Equal(Slot.State.Hole, plot.GetSlot(3).state);
		Assert.False(View(2).priceTag.activeSelf);
		Tap("CloseButton");
		Host.Seconds(1f);
		// The coins label shows the new balance once the overlay has closed.
		Assert.Equal("5", Host.Find("UI/Coins/Label").GetComponent<tk2dTextMesh>().text);
	}

	[Fact]
	public void TooFewCoinsShowTheCoinsPopupAndCountNoTutorialSeedling()
	{
		data.tutorialFinished = false;
		data.currentTutorial = 3;
		// 20 coins is less than the 25 a seedling costs in the test above.
		data.realCoins = 20;
		Open();

		Tap("PlantButton");

		Assert.NotNull(Object.FindObjectOfType(typeof(InsufficientCoinsPopup)));
		Assert.Equal(20, data.realCoins);
		Assert.Equal(Slot.State.Hole, plot.GetSlot(5).state);
		// The failed buy is not counted toward the tutorial's bought flowers.
		Assert.Equal(0, data.tutorialFlower1Bought);
	}

	[Fact]
	public void ThePailOverABudMakesItBloom()
	{
		Open(Slot.State.Bud, Slot.State.Bud);

		PickUp("WaterButton");
		MoveOver(overlay.wateringPail.GetBoundsColliders()[0], 0);
		// The pail is held over slot 0 for 2.6 seconds before it is released.
		Host.Seconds(2.6f);
		UICamera.Release();
		Host.Seconds(0.5f);

		Assert.Equal(Slot.State.Bloom, plot.GetSlot(0).state);
		// Only the slot the pail was held over blooms; slot 1 stays a bud.
		Assert.Equal(Slot.State.Bud, plot.GetSlot(1).state);
		Assert.False(overlay.wateringPail.IsEnabled());
	}

	[Fact]
	public void ThePaidDalmatianWatersEveryBud()
	{
		data.realCoins = 10;
		Open(Slot.State.Bud, Slot.State.Bud, Slot.State.Bud);

		Tap("DalmatianButton");
		Host.Seconds(2.6f);

		// 10 coins down to 0: the dalmatian costs exactly 10, so this balance is just enough.
		Assert.Equal(0, data.realCoins);
		for (int i = 0; i < 3; i++) Assert.Equal(Slot.State.Bloom, plot.GetSlot(i).state);
		// The dalmatian button hides after use.
		Assert.False(overlay.dalmatianButton.activeSelf);
	}

	[Fact]
	public void TheShearsCutABloomIntoTheBasket()
	{
		data.consolidatedBasket.AddAmount(Flower.Color.Yellow, 6);
		Open(Slot.State.Bloom, Slot.State.Bloom);
		// Six yellow of the twelve the MANSION asks, the most of any open neighbour.
		Assert.Equal(0.5f * 0.77f, overlay.expandedPlotBasket.meters[2].fillSprite.ClipRect.height, 3);
		tk2dClippedSprite fill = overlay.expandedPlotBasket.meters[6].fillSprite;
		// The pink meter's height is kept so the test can check that it rises.
		float before = fill.ClipRect.height;
		Transform pinkSlot = overlay.expandedPlotBasket.slots[6].transform;
		int shown = pinkSlot.childCount;

		PickUp("CutButton");
		MoveOver(overlay.shears.boundsCollider, 1);
		// One frame is enough for the cut to reach the data, but the meter and the basket slot
		// only change after the second wait below.
		Host.Frames(1);

		Assert.Equal(Slot.State.Cut, plot.GetSlot(1).state);
		Assert.Equal(Slot.State.Bloom, plot.GetSlot(0).state);
		Assert.Equal(1, data.consolidatedBasket.pinkAmount);
		// The basket records the flower key of the plot that was cut.
		Assert.Equal("Pink Daisy", data.consolidatedBasket.pinkFlower);
		Host.Seconds(1f);
		Assert.True(fill.ClipRect.height > before);
		// The pink basket slot gains one child for the cut bloom.
		Assert.Equal(shown + 1, pinkSlot.childCount);
	}

	[Fact]
	public void TheRototillerClearsThePlotForItsCost()
	{
		data.realCoins = 30;
		Open(Slot.State.Bloom, Slot.State.Bud);

		Tap("TillButton");
		Assert.True(overlay.clearPlotPopup.activeSelf);
		// The clear only happens after the popup's Yes button is tapped.
		Tap("ClearPlotPopup/YesButton");

		// 30 coins down to 5: clearing costs 25 and is charged at once, before the overlay closes.
		Assert.Equal(5, data.realCoins);
		Assert.True(plot.IsEmpty());
		Host.Seconds(2.6f);
		Assert.True(closed);
		// The Garden's plot switches to its empty view after the overlay closes.
		Assert.True(Host.Find("Sectors/Sector1/Plot1/Empty").activeSelf);
	}

	[Fact]
	public void ClosingSavesAndFiresOnClose()
	{
		Open(Slot.State.Bud);
		data.realCoins = 7;

		Tap("CloseButton");
		Host.Seconds(0.5f);

		Assert.True(closed);
		// The comparison is Unity's overloaded ==, which counts a destroyed overlay as null.
		Assert.True(overlay == null);
		Assert.True(Host.Find("UI").activeSelf);
		// Reading the file back gives the 7 set after Open, so closing saved the current data.
		Assert.Equal(7, PlayerDataSerializer.Deserialize().realCoins);
	}

	[Fact]
	public void EscapeClosesTheClearPlotPopupFirstThenTheOverlay()
	{
		Open(Slot.State.Bud);
		Tap("TillButton");

		Host.PressKey(KeyCode.Escape);
		Host.Frames(1);
		// The first Escape only hides the clear-plot popup; the overlay stays open.
		Assert.False(overlay.clearPlotPopup.activeSelf);
		Assert.False(closed);

		Host.PressKey(KeyCode.Escape);
		Host.Seconds(0.5f);
		Assert.True(closed);
	}
}

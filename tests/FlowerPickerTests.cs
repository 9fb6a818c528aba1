/*
 * Opens the empty-plot flower picker from the Garden and drives its cells and colour pickers.
 * OpenPicker subscribes to flowerCellsLoaded and flowerSelected before waiting, so the cell list
 * and the chosen flower are captured when the picker fires them. TapCell and SwatchOf find a cell
 * by flower key or a swatch by colour, and the tests assert on cell order, locks, the market
 * visit, the name label and the selected flower.
 */
using System.Collections.Generic;

using UnityEngine;
using Xunit;

/// <summary>
/// The flower-buying popup of an empty plot: the cells of the picker and the colour pickers.
/// </summary>
public class FlowerPickerTests : PopupTest
{
	FlowerPickerPopup popup;
	/// <summary>
	/// Filled only by the flowerCellsLoaded handler, so it stays null until the picker loads its
	/// cells.
	/// </summary>
	List<FlowerCell> cells;
	/// <summary>
	/// Stays null unless flowerSelected fires, which the tests use to show that nothing was chosen.
	/// </summary>
	Flower selected;

	/// <summary>Taps an empty plot of the Garden and waits for the picker's cells.</summary>
	void OpenPicker()
	{
		OpenGarden();
		Tap("Sectors/Sector1/Plot1");
		popup = Object.FindObjectOfType<FlowerPickerPopup>();
		popup.flowerPicker.flowerCellsLoaded += c => cells = c;
		popup.flowerSelected += (p, flower) => selected = flower;
		// The 0.6 second wait gives the cells time to load before any test uses them.
		Host.Seconds(0.6f);
	}

	void TapCell(string key)
	{
		// List.Find returns null for an unknown key, so the tap then throws.
		UICamera.Tap(cells.Find(c => c.GetFlower().key == key).gameObject);
	}

	static Swatch SwatchOf(Transform parent, Flower.Color color)
	{
		// The frame lets the swatches update after the last tap before they are searched.
		Host.Frames(1);
		foreach (Swatch swatch in parent.GetComponentsInChildren<Swatch>())
		{
			if (swatch.GetColor() == color) return swatch;
		}
		// Null means no swatch of that colour is shown; the two-colour test asserts this.
		return null;
	}

	[Fact]
	public void OwnedFlowersComeFirstAndTheOthersAreLocked()
	{
		OpenPicker();

		// The three owned flowers come first, in the reverse of the order GardenTests finds in
		// data.flowers.
		Assert.Equal(new[] { "Yellow CallaLily", "Blue BellFlower", "Pink Daisy" }, cells.GetRange(0, 3).ConvertAll(c => c.GetFlower().key));
		Assert.All(cells.GetRange(0, 3), c => Assert.False(c.lockedFrame.activeSelf));
		Assert.All(cells.GetRange(3, cells.Count - 3), c => Assert.True(c.lockedFrame.activeSelf));
		Transform content = popup.flowerPicker.content;
		// An extra cell sits last in the content, after every flower cell.
		Assert.Equal("EveryFlowerIsAvailableCell(Clone)", content.GetChild(content.childCount - 1).name);
	}

	[Fact]
	public void YesPlantsOnlyTheLastFlowerShownForConfirmation()
	{
		OpenPicker();
		int selections = 0;
		popup.flowerSelected += (p, flower) => selections++;

		TapCell("Blue BellFlower");
		TapCell("Pink Daisy");
		Tap(popup.plantFlowerPopup, "YesButton");

		// Tapping two cells before Yes fires flowerSelected once, for the second flower.
		Assert.Equal(1, selections);
		Assert.Equal("Pink Daisy", selected.key);
	}

	[Fact]
	public void LockedCellOpensTheMarket()
	{
		string visited = null;
		StoreManager.storeVisited += (placement, controller) => visited = placement;
		OpenPicker();

		// Red Rose is not owned, so its cell is locked.
		TapCell("Red Rose");

		Assert.Equal("Market", visited);
		Assert.NotNull(Object.FindObjectOfType<MerchandisingController>());
		Assert.Null(selected);
	}

	[Fact]
	public void OneColourGroupIsChosenInTheColourPicker()
	{
		// unlockFlowers lets the group cells open their colour pickers instead of the market.
		data.unlockFlowers = true;
		OpenPicker();

		TapCell("Dahlia");
		FlowerColorPicker picker = popup.flowerColorPicker;
		Assert.True(picker.gameObject.activeSelf);
		// Next stays disabled until a swatch is tapped.
		Assert.False(picker.nextButton.isEnabled);
		UICamera.Tap(SwatchOf(picker.swatchParent, Flower.Color.Orange).gameObject);
		Tap(picker, "NextButton");

		Assert.Equal("Orange Dahlia", picker.nameLabel.text);
		Assert.Equal("Orange Dahlia", selected.key);
	}

	[Fact]
	public void TwoColourGroupIsChosenInTheSecondColourPickerAndANewPrimaryDropsASecondaryItLacks()
	{
		data.unlockFlowers = true;
		OpenPicker();

		TapCell("BeardedIris");
		FlowerColorPicker2 picker = popup.flowerColorPicker2;
		UICamera.Tap(SwatchOf(picker.swatchParent, Flower.Color.Blue).gameObject);
		UICamera.Tap(SwatchOf(picker.secondarySwatchParent, Flower.Color.Green).gameObject);
		// Pink replaces blue as the primary after green was chosen as the secondary.
		UICamera.Tap(SwatchOf(picker.swatchParent, Flower.Color.Pink).gameObject);
		// A primary alone shows the name of its first flower, as before any secondary is chosen.
		Assert.Equal("Pink Blue Bearded Iris", picker.nameLabel.text);
		// Pink has no green flower, so the green secondary swatch is gone.
		Assert.Null(SwatchOf(picker.secondarySwatchParent, Flower.Color.Green));
		Tap(picker, "NextButton");
		// With no secondary chosen, Next selects nothing.
		Assert.Null(selected);
		UICamera.Tap(SwatchOf(picker.secondarySwatchParent, Flower.Color.Blue).gameObject);
		Tap(picker, "NextButton");

		Assert.Equal("Pink Blue BeardedIris", selected.key);
	}
}

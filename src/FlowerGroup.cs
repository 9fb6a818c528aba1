using UnityEngine;
using System;
using System.Collections.Generic;

// This is the master list of definitions of all plants that can be bought from the store and planted in the garden.
public class FlowerGroup {

	public string key;					// A unique identifier for each flower group, this is the value that gets stored in the ConsolidatedBasket object to represent a slot in the basket claiming a specific flower.
	public string name;					// Localized name of the flower group, used in flower pickers and things.
	public Category category;			// The type of flower this is, Small, Large, or Special. This identifies what kind of flower type the player should plant this as.
	public int costPerSeedling;			// The cost to purchase and unlock a seedling of this flower type.
	public float waterDuration;			// How long it takes for plantings of this flower to become waterable after they have been watered once.
	public int rototillerCost;			// How many rototillers the store takes when this flower is purchased.

	public string icon;					// [DEPRECATED]	The name of the sprite used for the flower group. Used in the flower pickers and popups shown around the app.
	public string bud;					// [DEPRECATED]	The sprite name of the flower while it is still a bud. The image will not have a stem, but it will show a root.
	public string budWithStem;			// [DEPRECATED]	The sprite name of the flower while it is still a bud. The image will show a stem and a root.
	public string budWithStemLarge;			// [DEPRECATED] Version of budWithStem to use when on the expanded plot.

	public string bloom;				// [DEPRECATED] The name of the sprite shown when the flower has bloomed. This image will not have a stem.
	public string bloomWithStem;		// [DEPRECATED] The name of the sprite shown when the flower has bloomed. This image will have a stem.
	public string bloomWithStemLarge;	// [DEPRECATED] Version of bloomWithStem to use when on the expanded plot.
	
	// This block of code is for determining the colors that this flower group shows.
	public ColorInfo redColorInfo;
	public ColorInfo orangeColorInfo;
	public ColorInfo yellowColorInfo;
	public ColorInfo greenColorInfo;
	public ColorInfo blueColorInfo;
	public ColorInfo purpleColorInfo;
	public ColorInfo pinkColorInfo;
	public ColorInfo whiteColorInfo;

	public Flower[] flowers;			// An array of Flowers contained in this flower group. This flower group is like a wrapper for all the Flower objects and they have details to this flower group, but some details of the flowers are different from that of this.

	public enum Category {				// There are three different buckets that a flower group can fit into.
		Small,
		Large,
		Special
	}

	public FlowerGroup() {
	}

	/// <summary>
	/// A primary-color-only lookup; passing None as the secondary matches the first flower in the
	/// group with that primary color, whatever its secondary color.
	/// </summary>
	public Flower GetFlowerWithColor(Flower.Color primaryColor) {
		return GetFlowerWithColor(primaryColor, Flower.Color.None);
	}

	// Gets a specific flower inside of this flower group.
	public Flower GetFlowerWithColor(Flower.Color primaryColor, Flower.Color secondaryColor) {
		// Returns the first match in array order, so if two flowers share a primary color, the
		// data order decides which one a None or same-as-primary secondary returns.
		for (int i = 0; i < flowers.Length; i ++) {			// Loops through all flowers inside this flower group.
			Flower flower = flowers[i];
			// A secondary equal to the primary is treated like None, so asking for Red/Red finds
			// any red flower rather than only a flower whose secondary is also red.
			if (flower.primaryColor == primaryColor && (flower.secondaryColor == secondaryColor || secondaryColor == Flower.Color.None || secondaryColor == primaryColor)) {
															// If this flower's primary color and secondary color (if there are multiple colors) match the ones that are being looked for.
				return flower;								// Returns the flower if found
			}
		}
		// Null when nothing matches; callers must handle a missing color combination.
		return null;
	}

	// Returns a list of all primary colors that this flower group offers.
	public List<Flower.Color> GetPrimaryColors() {
		// Flowers with no primary color are skipped, and each color appears once even if several
		// flowers share it.
		List<Flower.Color> colors = new List<Flower.Color>();
		for (int i = 0; i < flowers.Length; i++) {
			Flower flower = flowers[i];
			if (flower.primaryColor != Flower.Color.None && !colors.Contains(flower.primaryColor)) {
				colors.Add(flower.primaryColor);
			}
		}
		// Sorted by the enum's underlying values, so the picker order follows the declaration
		// order of Flower.Color, not the order of the flowers array.
		colors.Sort();
		return colors;
	}

	// Returns a list of the secondary colors that appear in this group with the given primary color.
	public List<Flower.Color> GetSecondaryColorsWithPrimaryColor(Flower.Color primaryColor) {
		// Only flowers with exactly this primary color count; secondaries of None are left out, so
		// a group of single-color flowers gives an empty list.
		List<Flower.Color> colors = new List<Flower.Color>();
		for (int i = 0; i < flowers.Length; i++) {
			Flower flower = flowers[i];
			if (flower.primaryColor == primaryColor) {
				Flower.Color otherColor = flower.secondaryColor;
				if (otherColor != Flower.Color.None && !colors.Contains(otherColor)) {
					colors.Add(otherColor);
				}
			}
		}
		colors.Sort();

		return colors;
	}

	/// <summary>
	/// Maps a color to its per-group ColorInfo field; None or any unlisted color, and any field
	/// left unset, gives null.
	/// </summary>
	public ColorInfo GetColorInfo(Flower.Color color) {
		switch (color) {
		case Flower.Color.Red:
			return this.redColorInfo;
		case Flower.Color.Orange:
			return this.orangeColorInfo;
		case Flower.Color.Yellow:
			return this.yellowColorInfo;
		case Flower.Color.Green:
			return this.greenColorInfo;
		case Flower.Color.Blue:
			return this.blueColorInfo;
		case Flower.Color.Purple:
			return this.purpleColorInfo;
		case Flower.Color.Pink:
			return this.pinkColorInfo;
		case Flower.Color.White:
			return this.whiteColorInfo;
		default:
			return null;
		}
	}
}

using UnityEngine;
using System.Linq;
using System.Collections.Generic;

// The FlowerRequirement is the class that contains all logic for what flowers are in the garden, who needs what flowers,
// and how the meter of the current neighbor is filled.
public class FlowerRequirement {

	public FlowerRequirement() {
	}

	// Returns where the divider sits on the neighbor's meter.
	public static float GetDividerValue(Neighbor neighbor) {
		return neighbor.meterDividerPercentage;
	}

	// Defines how the meter is filled.
	// Returns the normalized f [0,1] of how full the meter is.
	public static float GetNeedleValue(Neighbor neighbor) {
		// What percentage of each damage type is finished
		float colorA = Mathf.Clamp01(GetFlowerDamage(neighbor.colorA) / neighbor.colorAMaxDamage);
		// Each color's progress toward its max damage is capped at 1, so extra damage in one color
		// can't make up for another.
		float colorB = Mathf.Clamp01(GetFlowerDamage(neighbor.colorB) / neighbor.colorBMaxDamage);
		float colorC = Mathf.Clamp01(GetFlowerDamage(neighbor.colorC) / neighbor.colorCMaxDamage);
		if (colorA >= 1.0f && colorB >= 1.0f && colorC >= 1.0f) {
			return 1.0f;
		}

		float dividerValue = neighbor.meterDividerPercentage;
		// Below the minimum, the needle stays in the section under the divider. It is scaled by
		// min damage and divided by damageDivisor. Example: divider 0.4, divisor 3, each color
		// half of its min gives (0.2+0.2+0.2)/3 = 0.2.
		if (!MeetsMinimumFlowerRequirement(neighbor)) {
			colorA = Mathf.Clamp01(
				GetFlowerDamage(neighbor.colorA) / neighbor.colorAMinDamage
			) * neighbor.meterDividerPercentage;
			colorB = Mathf.Clamp01(
				GetFlowerDamage(neighbor.colorB) / neighbor.colorBMinDamage
			) * neighbor.meterDividerPercentage;
			colorC = Mathf.Clamp01(
				GetFlowerDamage(neighbor.colorC) / neighbor.colorCMinDamage
			) * neighbor.meterDividerPercentage;
            // The lower clamp of 0 only rules out negatives; the value has no upper clamp.
            dividerValue = 0.0f;
            return Mathf.Clamp((colorA + colorB + colorC) / neighbor.damageDivisor, dividerValue, float.MaxValue);

		} else {
		    // dividerValue + (1 - dividerValue) * min
		    // This value determines where the needle will be. It will always start within the divider, or dividerValue.

		    return dividerValue + (Mathf.Min(colorA, Mathf.Min(colorB, colorC)) * (1.0f - dividerValue));
		}
	}

	// Checks if there is enough to meet the minimum requirements for this neighbor. 
	public static bool MeetsMinimumFlowerRequirement(Neighbor neighbor) {
		// Each of the three colors must reach its own minimum; any single shortfall fails.
		if (GetFlowerDamage(neighbor.colorA) < neighbor.colorAMinDamage) {
			return false;
		}
		if (GetFlowerDamage(neighbor.colorB) < neighbor.colorBMinDamage) {
			return false;
		}
		if (GetFlowerDamage(neighbor.colorC) < neighbor.colorCMinDamage) {
			return false;
		}
		return true;
	}
	
	// Percentage of damage completed of a given color. Used for the small item in the needle.
	public static float GetPercentageOfRequiredColor(Neighbor neighbor, Flower.Color color) {
		// The checks run in A, B, C order, so a color listed twice uses the first matching max.
		// This value is not clamped and can go above 1.
		if (neighbor.colorA == color) {
			return GetFlowerDamage(color) / neighbor.colorAMaxDamage;
		} else if (neighbor.colorB == color) {
			return GetFlowerDamage(color) / neighbor.colorBMaxDamage;
		} else if (neighbor.colorC == color) {
			return GetFlowerDamage(color) / neighbor.colorCMaxDamage;
		} else {
			return 0.0f;
		}
	}
	
	// Gets the colors, out of the 3 required by the neighbor, that the flowers in the user's basket
	// have not done any damage with yet.
	public static List<Flower.Color> GetRemainingRequiredColors(Neighbor neighbor) {
		List<Flower.Color> colors = new List<Flower.Color>();
		if (neighbor != null) {
			// A color counts as remaining only while it has zero damage, not until its minimum is
			// reached.
			if (GetFlowerDamage(neighbor.colorA) <= 0) {
				colors.Add(neighbor.colorA);
			}
			if (GetFlowerDamage(neighbor.colorB) <= 0) {
				colors.Add(neighbor.colorB);
			}
			if (GetFlowerDamage(neighbor.colorC) <= 0) {
				colors.Add(neighbor.colorC);
			}
		}

		return colors;
	}
	
	// Returns the total damage done by the flowers in the basket that have the given color.
	private static int GetFlowerDamage(Flower.Color color) {
		PlayerData playerData = PlayerDataSerializer.GetPlayerData();
		int damage = 0;

		// A basket stored in the scene data overrides the saved player basket.
		Basket totalBasket = (Basket) SceneDataManager.Get("Basket");
		if (totalBasket == null) {
			totalBasket = playerData.basket;
		}

		for (int i = 0; i < totalBasket.slots.Length; i ++) {
			if (totalBasket.slots[i] != null) {
				Flower flower = FlowerDataManager.GetFlowerWithKey(totalBasket.slots[i].flower);
				if (flower != null) {						// If null, user has tried to load non-existent id
					// A two-color flower adds its full damage to both of its colors.
					if (flower.primaryColor == color || flower.secondaryColor == color) {
						if (flower.group.category == FlowerGroup.Category.Small) {
							// Damage per flower comes from game variables, with defaults of Small
							// 1, Large 2 and Special 2. Example: 3 large flowers give 6.
							damage += totalBasket.slots[i].amount * GameVariablesManager.GetValueOrDefault<int>(GameVariableID.Neighbor_SmallFlower_Damage, 1);
						}
						else if (flower.group.category == FlowerGroup.Category.Large) {
							damage += totalBasket.slots[i].amount * GameVariablesManager.GetValueOrDefault<int>(GameVariableID.Neighbor_LargeFlower_Damage, 2);
						}
						else if (flower.group.category == FlowerGroup.Category.Special) {
							damage += totalBasket.slots[i].amount * GameVariablesManager.GetValueOrDefault<int>(GameVariableID.Neighbor_SpecialFlower_Damage, 2);
						}
					}
				}
			}
		}
		return damage;
	}

}

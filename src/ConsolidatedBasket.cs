/*
 * Keeps seven colour slots as pairs of plain public fields, so the serializer stores them as
 * simple values, and four switch methods map a Flower.Color to its pair. Setting the key and
 * adding to the count are separate calls, so a cut is recorded by calling both: SetFlower
 * overwrites the key, while AddAmount adds to the count. A colour with no slot reads back as an
 * amount of 0 and a null key.
 */
using UnityEngine;
using System;

/// <summary>
/// The basket of cut flowers, one slot per colour: the key of the last flower added in that colour
/// and how many of that colour were cut. Saved inside PlayerData.
/// </summary>
[Serializable]
public class ConsolidatedBasket {
	public string redFlower;
	public int redAmount;
	public string orangeFlower;
	public int orangeAmount;
	public string yellowFlower;
	public int yellowAmount;
	public string greenFlower;
	public int greenAmount;
	public string blueFlower;
	public int blueAmount;
	public string purpleFlower;
	public int purpleAmount;
	public string pinkFlower;
	public int pinkAmount;
	
	/// <summary>
	/// Leaves every key null and every amount 0.
	/// </summary>
	public ConsolidatedBasket() {
	}
	
	/// <summary>
	/// None and White have no slot and are ignored.
	/// </summary>
	public void SetFlower(string flower, Flower.Color color) {
		switch(color) {
		case Flower.Color.Red: redFlower = flower; break;
		case Flower.Color.Orange: orangeFlower = flower; break;
		case Flower.Color.Yellow: yellowFlower = flower; break;
		case Flower.Color.Green: greenFlower = flower; break;
		case Flower.Color.Blue: blueFlower = flower; break;
		case Flower.Color.Purple: purpleFlower = flower; break;
		case Flower.Color.Pink: pinkFlower = flower; break;
		}
	}
	
	/// <summary>
	/// The amount is added as given with no bounds, so a negative amount lowers the count, e.g. 3
	/// and -5 give -2; colours with no slot change nothing.
	/// </summary>
	public void AddAmount(Flower.Color color, int amount) {
		switch(color) {
		case Flower.Color.Red: redAmount += amount; break;
		case Flower.Color.Orange: orangeAmount += amount; break;
		case Flower.Color.Yellow: yellowAmount += amount; break;
		case Flower.Color.Green: greenAmount += amount; break;
		case Flower.Color.Blue: blueAmount += amount; break;
		case Flower.Color.Purple: purpleAmount += amount; break;
		case Flower.Color.Pink: pinkAmount += amount; break;
		}
	}
	
	public int GetAmount(Flower.Color color) {
		switch(color) {
		case Flower.Color.Red: return redAmount;
		case Flower.Color.Orange: return orangeAmount;
		case Flower.Color.Yellow: return yellowAmount;
		case Flower.Color.Green: return greenAmount;
		case Flower.Color.Blue: return blueAmount;
		case Flower.Color.Purple: return purpleAmount;
		case Flower.Color.Pink: return pinkAmount;
		}
		// Reached for None, White or any value outside the seven slots.
		return 0;
	}
	
	public string GetFlower(Flower.Color color) {
		switch(color) {
		case Flower.Color.Red: return redFlower;
		case Flower.Color.Orange: return orangeFlower;
		case Flower.Color.Yellow: return yellowFlower;
		case Flower.Color.Green: return greenFlower;
		case Flower.Color.Blue: return blueFlower;
		case Flower.Color.Purple: return purpleFlower;
		case Flower.Color.Pink: return pinkFlower;
		}
		// Same fallthrough as GetAmount; a slot that was never set also gives null, so callers see
		// the two cases alike.
		return null;
	}
}

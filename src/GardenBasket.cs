using UnityEngine;

// This script appears on the Clicker prefab in the GardenBasket scene.
public class GardenBasket : MonoBehaviour {
	public GardenBasketSlot[] slots;	// Each slot in the basket
	/// <summary>
	/// Only seven slots and colors are filled here (no white), so the slot order must be red,
	/// orange, yellow, green, blue, purple, pink.
	/// </summary>
	public BasketColorMeter[] meters;	// The 7 meters that correspond with slots
	private Neighbor neighbor;
	private ConsolidatedBasket basket;	// A key tells this which flower from the flower picker goes in which slot
	private int flyingFlowers = 0;
	
	public void SetBasket(ConsolidatedBasket _basket) {
		this.basket = _basket;
		this.Refresh();
	}

	// Reloads all the flowers and their meters according to the flowers in this.basket
	public void Refresh() {
		this.slots[0].SetFlower(FlowerDataManager.GetFlowerWithKey(this.basket.redFlower));
		this.slots[1].SetFlower(FlowerDataManager.GetFlowerWithKey(this.basket.orangeFlower));
		this.slots[2].SetFlower(FlowerDataManager.GetFlowerWithKey(this.basket.yellowFlower));
		this.slots[3].SetFlower(FlowerDataManager.GetFlowerWithKey(this.basket.greenFlower));
		this.slots[4].SetFlower(FlowerDataManager.GetFlowerWithKey(this.basket.blueFlower));
		this.slots[5].SetFlower(FlowerDataManager.GetFlowerWithKey(this.basket.purpleFlower));
		this.slots[6].SetFlower(FlowerDataManager.GetFlowerWithKey(this.basket.pinkFlower));

		for (int i = 0; i < this.meters.Length; i ++) {
			this.meters[i].UpdateMeter();
		}
	}
}

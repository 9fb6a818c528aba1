/*
 * Shows a seven-colour flower basket. SetBasket fills each slot from the basket's stored flower
 * keys. AddFlower credits a picked flower's one or two colours to the basket and flies a copy from
 * the given position to the matching slot; when the flight ends, it updates that slot and its
 * colour meter. SetBasket must run before AddFlower, because AddFlower writes to the stored
 * basket.
 */
using UnityEngine;

public class ExpandedPlotBasket : MonoBehaviour
{
	public ExpandedPlotBasketSlot[] slots;
	public BasketColorMeter[] meters;
	
	Neighbor neighbor;
	ConsolidatedBasket basket;
	
	int flyingFlowers;
	
	public void SetBasket (ConsolidatedBasket _basket)
	{
		basket = _basket;
		
		// Slot order is fixed by colour, red through pink, and AddFlower depends on it by indexing
		// slots with the colour's value minus one, so a colour with value 1 maps to slots[0].
		slots[0].SetFlower(FlowerDataManager.GetFlowerWithKey(basket.redFlower));
		slots[1].SetFlower(FlowerDataManager.GetFlowerWithKey(basket.orangeFlower));
		slots[2].SetFlower(FlowerDataManager.GetFlowerWithKey(basket.yellowFlower));
		slots[3].SetFlower(FlowerDataManager.GetFlowerWithKey(basket.greenFlower));
		slots[4].SetFlower(FlowerDataManager.GetFlowerWithKey(basket.blueFlower));
		slots[5].SetFlower(FlowerDataManager.GetFlowerWithKey(basket.purpleFlower));
		slots[6].SetFlower(FlowerDataManager.GetFlowerWithKey(basket.pinkFlower));
	}
	
	public void AddFlower (string fl, Vector3 position)
	{
		Flower flower = FlowerDataManager.GetFlowerWithKey(fl);
		
		AddFlower(flower, flower.primaryColor, position);
		AddFlower(flower, flower.secondaryColor, position);
	}
	
	void AddFlower (Flower flower, Flower.Color color, Vector3 position)
	{
		if (color == Flower.Color.None) {
			return;
		}
		
		int index = (int)color-1;
		
		int delta = 1;
		// Large and Special flowers count double toward a colour.
		if (flower.group.category == FlowerGroup.Category.Large ||
		    flower.group.category == FlowerGroup.Category.Special) {
			delta = 2;
		}
		
		basket.AddAmount(color, delta);
		basket.SetFlower(flower.key, color);
		// The amount is read now and captured by the callback, so the meter shows the total as of
		// this flower even if more flowers land while this one is still flying.
		int amount = basket.GetAmount(color);
		
		GameObject flyingFlowerObject = NGUITools.AddChild(this.gameObject);
		FlyingFlower flyingFlower = flyingFlowerObject.AddComponent<FlyingFlower>();
		flyingFlower.SetFlower(flower);
		flyingFlower.Animate(position, slots[index].gameObject.transform.position);
		
		flyingFlowers += 1;
		
		flyingFlower.finishedMoving += delegate {
			flyingFlowers -= 1;
			
			slots[index].SetFlower(flower);
			slots[index].Emit();
			
			Destroy(flyingFlowerObject);
			
			BasketColorMeter meter = GetColorMeter(color);
			meter.SetPercentage(FlowerColorRequirement.GetFlowerRequirementProgress(color, amount));
		};
	}
	
	BasketColorMeter GetColorMeter (Flower.Color color)
	{
		foreach (BasketColorMeter meter in meters) {
			if (meter.color == color) {
				return meter;
			}
		}
		return null;
	}
}

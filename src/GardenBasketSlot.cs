/*
 * Shows one flower's bloom inside a basket slot, replacing any bloom already there; a null flower
 * or the same flower again leaves the slot unchanged.
 */
using UnityEngine;

public class GardenBasketSlot : MonoBehaviour
{
	private GameObject flowerObject;
	private Flower flower;
	
	public void SetFlower(Flower _flower)
	{
		if(_flower == null || flower == _flower)
		{
			return;
		}

		flower = _flower;
		if(flowerObject != null)
		{
			Destroy(flowerObject);
		}
		
		Vector3 scale = new Vector3(0.4f, 0.4f, 0.4f);
		if(flower.group.category == FlowerGroup.Category.Small)
		{
			// Small-category blooms end up at 0.32 scale instead of 0.4.
			scale *= 0.8f;
		}

		flowerObject = flower.CreateBloom();
		flowerObject.transform.parent = gameObject.transform;
		flowerObject.transform.localPosition = Vector3.zero;
		flowerObject.transform.localScale = scale;
	}
}

using UnityEngine;

/// <summary>
/// Shows the basket flowers in fixed slots, and hides a slot's flower when its count reaches zero.
/// </summary>
public class NeighborBasket : MonoBehaviour
{
    public NeighborBasketSlot[] slots;

    Basket basket;

    public void SetBasket(Basket _basket)
    {
        basket = _basket;
        Refresh();
    }

    public void Refresh()
    {
        for(int i = 0; i < slots.Length; i++)
        {
            string flowerKey = basket.GetFlowerAtIndex(i);
            Flower flower = FlowerDataManager.GetFlowerWithKey(flowerKey);

			// Slots with no matching flower keep what they already showed.
			if(flower != null)
				slots[i].SetFlower(flower);
        }

        RefreshValues();
    }

    public void RefreshValues()
    {
        for(int i = 0; i < slots.Length; i++)
        {
            RefreshValue(i);
        }
    }

    void RefreshValue(int index)
    {
        string flowerKey = basket.GetFlowerAtIndex(index);
        // A slot is shown only while the basket holds at least one of its flower.
        if(basket.GetFlowerAmount(flowerKey) > 0)
        {
            slots[index].ShowFlower();
        }
        else
        {
            slots[index].HideFlower();
        }
    }

    public void ZipFlower(Flower flower, Vector3 from, Vector3 scale)
    {
        int slotIndex = -1;

        // Find the index in basket that equals to flower key, to update.
        for(int i = 0; i < slots.Length; i++)
        {
            // The first slot holding this key wins; a flower with no slot gets no animation.
            if(basket.GetFlowerAtIndex(i) == flower.key)
            {
                slotIndex = i;
                break;
            }
        }

        // Slot index found, proceed to update.
        if(slotIndex >= 0)
        {
            // Get the slot ref. to the slot index to update.
            NeighborBasketSlot slot = slots[slotIndex];
            // The slot stays disabled during the flight so the incoming flower cannot be dragged
            // out.
            slot.Disable();

            // Create new flower from flower given to be placed in slot index.
            GameObject flowerObject = flower.CreateBloomWithStem();
            flowerObject.transform.parent = slot.gameObject.transform;
            // Sets the world position after parenting, so the tween to local zero ends at the slot
            // centre.
            flowerObject.transform.position = from;
            flowerObject.transform.localScale = scale;

            // Add position tween to flower to move towards neighbor basket's slot.
            TweenPosition tweenPos = TweenPosition.Begin(flowerObject, 0.3f, Vector3.zero);
            tweenPos.method = UITweener.Method.EaseOut;
            EventDelegate.Add(tweenPos.onFinished, delegate()
                              {
                RefreshValue(slotIndex);
                GameObject.Destroy(flowerObject);
                slot.Enable();
            });
        }

    }
}

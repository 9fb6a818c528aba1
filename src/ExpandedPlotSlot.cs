/*
 * Drives one plot slot's view from its Slot data. Refresh rebuilds the hole, price tag or flower
 * model for the current state and reports through slotRefreshed, while Water and Cut move the
 * state from Bud to Bloom to Cut. A planted seedling flies in first and calls Refresh(true) when
 * it lands. SetSlot must be called before Water, Cut or Refresh.
 */
using UnityEngine;

public class ExpandedPlotSlot : MonoBehaviour {
	public delegate void SlotClicked (ExpandedPlotSlot slot);
	public delegate void SlotRefreshed (ExpandedPlotSlot slot, bool created);

	public SlotClicked slotClicked;
	public SlotRefreshed slotRefreshed;
	
	public BoxCollider boundsCollider;
	public GameObject priceTag;
	public tk2dTextMesh price;
	public GameObject plotHole;
	public GameObject plotFill;
	
	GameObject flowerObject;
	
	Slot slot;
	
	/// <summary>
	/// Accumulated watering time; it carries over after the bud blooms and is cleared only by Cut.
	/// </summary>
	float wateringTime = 0;
			
	FlyingSeedling flyingSeedling = null;
	
	void OnClick ()
	{
		// Clicks count only while the price tag shows, which Refresh limits to an empty hole with
		// a known flower.
		if (slotClicked != null && priceTag.activeSelf) {
			slotClicked(this);
		}
	}
	
	public void SetSlot (Slot _slot)
	{
		slot = _slot;
	}
	
	public Slot GetSlot ()
	{
		return slot;
	}
	
	public Bounds GetBounds ()
	{
		return boundsCollider.bounds;
	}
	
	public void ShowPriceTag ()
	{
		priceTag.SetActive(true);
	}
	
	public void HidePriceTag ()
	{
		priceTag.SetActive(false);
	}
	
	public void Water (float multiplier)
	{
		if (slot.state != Slot.State.Bud) {
			return;
		}
		
		float wateringTimeToChange = 2.5f;
		
		wateringTime += Time.deltaTime * multiplier;
		
		// With multiplier 1 the bud blooms after 2.5 seconds of watering; with multiplier 2 it
		// blooms after 1.25 seconds.
		float progress = wateringTime / wateringTimeToChange;
		
		if (progress >= 1) {
			slot.state = Slot.State.Bloom;
			Refresh();
		}
	}
	
	public void Cut ()
	{
		if (slot.state != Slot.State.Bloom) {
			return;
		}
		
		wateringTime = 0;
		
		slot.state = Slot.State.Cut;
		
		Refresh();
	}
	
	public void AnimateFlyingSeedling (Vector3 from)
	{
		GameObject seedlingObject = (GameObject)Instantiate(Resources.Load("Prefabs/Seedling", typeof(GameObject)));
		seedlingObject.transform.parent = gameObject.transform;
		
		flyingSeedling = seedlingObject.GetComponent<FlyingSeedling>();
		
		flyingSeedling.Animate(from + new Vector3(0, 0, -10), new Vector3(0, 0, -10));
		
		// Landing refreshes with created set to true, so slotRefreshed listeners can tell planting
		// apart from other refreshes.
		flyingSeedling.finishedMoving += delegate {
			Refresh(true);
		};
	}
	
	public void Refresh (bool created = false)
	{
		// Hides and drops any seedling still in flight, whatever path triggered the refresh.
		if (flyingSeedling != null) {
			flyingSeedling.Hide();
			flyingSeedling = null;
		}
		
		if (flowerObject != null) {
			Destroy(flowerObject);
		}
		
		Flower flower = FlowerDataManager.GetFlowerWithKey(slot.flower);
		// An unknown flower key returns here without raising slotRefreshed.
		if (flower == null) {
			HidePriceTag();
			return;
		}
		
		Slot.State state = slot.state;
		
		price.text = flower.GetCost().ToString();
		price.Commit();
		
		if (state != Slot.State.Hole && flower != null) {
			if (state == Slot.State.Bud) {
				flowerObject = flower.CreateBudWithStem();
			} else if (state == Slot.State.Bloom) {
				flowerObject = flower.CreateBloomWithStem();
			} else {
				flowerObject = flower.CreateCutStem();
			}
			
			flowerObject.transform.parent = gameObject.transform;
			flowerObject.transform.localPosition = new Vector3(0, 0, -2);
			flowerObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			
			HidePriceTag();
			
			plotHole.SetActive(false);
			plotFill.SetActive(true);
		} else {
			ShowPriceTag();
			
			plotHole.SetActive(true);
			plotFill.SetActive(false);
		}
		
		if (slotRefreshed != null) {
			slotRefreshed(this, created);
		}
	}
}

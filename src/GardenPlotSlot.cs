/*
 * Draws the flower in one plot slot according to the slot's state. SetSlot must run before
 * Refresh, which rebuilds the flower object from the bound slot data each time.
 */
using UnityEngine;

public class GardenPlotSlot : MonoBehaviour
{
	public GameObject hole;
	public GameObject plotFill;
	
	private GameObject flowerObject;
	private Flower flower;
	
	private Slot.State state;
	private Slot slot;

	public void SetSlot(Slot _slot)
	{
		slot = _slot;
	}
	
	public void Refresh()
	{
		if(flowerObject != null)
		{
			// The previous flower object is destroyed first, so repeated refreshes never stack
			// models.
			Destroy(flowerObject);
		}
		
		Flower f = FlowerDataManager.GetFlowerWithKey(slot.flower);
		Slot.State s = slot.state;
		// A hole, or a flower key with no known flower, draws nothing and hides the fill. Bud and
		// Bloom get their own models, and any other state draws a cut stem.
		if(s != Slot.State.Hole && f != null)
		{
			if(s == Slot.State.Bud)
			{
				flowerObject = f.CreateBudWithStem();
			}
			else if(s == Slot.State.Bloom)
			{
				flowerObject = f.CreateBloomWithStem();
			}
			else
			{
				flowerObject = f.CreateCutStem();
			}
			
			flowerObject.transform.parent = gameObject.transform;
			flowerObject.transform.localPosition = new Vector3(0f, 0f, -1f);
			flowerObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
			
			plotFill.SetActive(true);
		}
		else
		{
			plotFill.SetActive(false);
		}		
	}
	
	public void ShowHole()
	{
		hole.SetActive(true);
	}
	
	public void HideHole()
	{
		hole.SetActive(false);
	}
}

/*
 * Shows one garden plot: empty-plot art, or planted art with holes and a category sign colored
 * after the plot's flower, and it reports clicks through plotClicked. SetPlot binds each slot view
 * to the plot slot at the same index and redraws, and Refresh can be called again after the plot
 * data changes.
 */
using UnityEngine;

public class GardenPlot : MonoBehaviour
{
	public delegate void PlotClicked(GardenPlot plot);
	public PlotClicked plotClicked;
	
	public GameObject expandedPlotPrefab;
	
	public GameObject plotWithNoFlowers;
	public GameObject plotWithFlowers;
	public GameObject smallSign;
	public GameObject largeSign;
	public GameObject specialSign;
	public tk2dBaseSprite smallColor;
	public tk2dBaseSprite largeColor;
	public tk2dBaseSprite specialColor;
	public tk2dBaseSprite specialColor2;
	public GardenPlotSlot[] slots;
	
	private Plot plot;
	
	/// <summary>
	/// NGUI calls OnClick on this object, and the plot is passed along to whoever subscribed.
	/// </summary>
	private void OnClick()
	{
		if(plotClicked != null)
		{
			plotClicked(this);
		}
	}
	
	public Plot GetPlot()
	{
		return plot;
	}
	
	public void SetPlot(Plot _plot)
	{
		plot = _plot;
		for(int i = 0; i < slots.Length; i++)
		{
			slots[i].SetSlot(plot.GetSlot(i));
		}
		
		Refresh();
	}
	
	public void Refresh()
	{
		for(int i = 0; i < slots.Length; i++)
		{
			slots[i].Refresh();
		}
		
		if(IsEmpty())
		{
			plotWithNoFlowers.SetActive(true);
			plotWithFlowers.SetActive(false);
			
			for(int i = 0; i < slots.Length; i++)
			{
				slots[i].HideHole();
			}
		}
		else
		{
			plotWithNoFlowers.SetActive(false);
			plotWithFlowers.SetActive(true);

			for(int i = 0; i < slots.Length; i++)
			{
				slots[i].ShowHole();
			}
			
			// Only one sign is turned back on, chosen by the flower's category; a flower key with
			// no known flower leaves all three hidden.
			smallSign.SetActive(false);
			largeSign.SetActive(false);
			specialSign.SetActive(false);
			
			Flower flower = FlowerDataManager.GetFlowerWithKey(plot.flower);
			if(flower != null)
			{
				if(flower.group.category == FlowerGroup.Category.Small)
				{
					smallSign.SetActive(true);
					smallColor.color = Flower.GetColorForFlowerColor(flower.primaryColor);
				}
				else if(flower.group.category == FlowerGroup.Category.Large)
				{
					largeSign.SetActive(true);
					largeColor.color = Flower.GetColorForFlowerColor(flower.primaryColor);
				}
				else if(flower.group.category == FlowerGroup.Category.Special)
				{
					specialSign.SetActive(true);
					specialColor.color = Flower.GetColorForFlowerColor(flower.primaryColor);
					// Only special flowers show a second color, taken from secondaryColor.
					specialColor2.color = Flower.GetColorForFlowerColor(flower.secondaryColor);
				}
			}
		}
	}
	
	public bool IsEmpty()
	{
		// A plot view with no bound data counts as empty, so it shows the empty art and opens the
		// flower picker when clicked.
		if(plot == null)
		{
			return true;
		}
		return plot.IsEmpty();
	}
}

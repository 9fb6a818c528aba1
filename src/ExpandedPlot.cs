/*
 * Shows one plot's slots as clickable flowers and applies tools to them each frame: the watering
 * pail and dalmatian water Bud slots, and the shears cut Bloom slots. SetTools and SetPlot must be
 * called before the first Update, since Update reads the tools and the plot without null checks.
 * Slot view i always pairs with plot.GetSlot(i). Clicking an empty slot buys the plot's flower,
 * and slot events are passed on through the three public delegates.
 */
using UnityEngine;

public class ExpandedPlot : MonoBehaviour
{
	/// <summary>
	/// Listeners subscribe to the fields below; each is invoked only when it is non-null.
	/// </summary>
	public delegate void ExpandedPlotSlotRefreshed(ExpandedPlotSlot slot);
	public delegate void ExpandedPlotSlotFlowerAdded(ExpandedPlotSlot slot);
	public delegate void ExpandedPlotSlotCut(ExpandedPlotSlot slot);
	public ExpandedPlotSlotRefreshed expandedPlotSlotRefreshed = null;
	public ExpandedPlotSlotFlowerAdded expandedPlotSlotFlowerAdded = null;
	public ExpandedPlotSlotCut expandedPlotSlotCut = null;

	public GameObject smallSign;
	public GameObject largeSign;
	public GameObject specialSign;

	public tk2dBaseSprite smallColor;
	public tk2dBaseSprite largeColor;
	public tk2dBaseSprite specialColor;
	public tk2dBaseSprite specialColor2;

	public ExpandedPlotSlot[] slots;
	
	private PlantButton plantButton;
	private Plot plot;
	private WateringPail wateringPail;
	private Shears shears;
	private DalmatianEPI dalmatian;
	private bool cuttingEnabled = false;
	
	/// <summary>
	/// Subscribes to every slot's click and refresh events; the PlantButton found here is where
	/// bought seedlings fly from.
	/// </summary>
	void Awake()
	{
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i].slotClicked +=SlotClicked;
			slots[i].slotRefreshed += SlotRefreshed;
		}
		
		plantButton = (PlantButton )FindObjectOfType(typeof(PlantButton));

		EnableCutting();
	}
	
	void Update()
	{
		if (wateringPail.IsBeingUsed())
		{
			float wigglyMultiplier = 1.0f;

			// Fast pail movement (over 100 recently) raises the multiplier from 1.0 to the game
			// variable, or to 1.5 if it is unset.
			if (wateringPail.GetRecentDistanceTravelled() > 100)
			{
				wigglyMultiplier = GameVariablesManager.GetValueOrDefault<float>(GameVariableID.EPI_Watering_Wiggle_Multiplier, 1.5f);
			}

			for (int i = 0; i < slots.Length; i++)
			{
				ExpandedPlotSlot s = slots[i];
				Slot slot = plot.GetSlot(i);

				BoxCollider[] boundsColliders = wateringPail.GetBoundsColliders();

				for (int j = 0; j < boundsColliders.Length; ++j)
				{
					// Only Bud slots take water; the break stops a slot being watered twice in one
					// frame when several pail colliders overlap it.
					if(slot.state == Slot.State.Bud)
					{
						if (boundsColliders[j].bounds.Intersects(s.GetBounds()))
						{
							s.Water (wigglyMultiplier);
							break;
						}
					}
				}
			}
		}
		
		if (dalmatian.IsBeingUsed())
		{
			for (int i = 0; i < slots.Length; i++)
			{
				ExpandedPlotSlot s = slots[i];
				Slot slot = plot.GetSlot(i);
				
				if (slot.state == Slot.State.Bud)
				{
					// The dalmatian needs no overlap: every Bud slot gets water each frame it is
					// in use.
					s.Water (1);
				}
			}
		}
		
		if (shears.IsBeingUsed() && cuttingEnabled)
		{
			for (int i = 0; i < slots.Length; i++)
			{
				ExpandedPlotSlot s = slots[i];
				Slot slot = plot.GetSlot(i);
				
				// A Bloom slot under the shears plays the basket sound, is cut, and is then
				// reported through expandedPlotSlotCut.
				if (slot.state == Slot.State.Bloom)
				{
					if (shears.GetBounds().Intersects(s.GetBounds()))
					{
						AudioClip clip = (AudioClip)Resources.Load("Sounds/Effects/EPI_BlossomFliesToBasket", typeof(AudioClip));
						NGUITools.PlaySound(clip);
						s.Cut();

						if(expandedPlotSlotCut != null)
						{
							expandedPlotSlotCut(s);
						}
					}
				}
			}
		}
	}
	
	public void SetPlot(Plot _plot)
	{
		plot = _plot;
		// Binds views by index, so the plot needs at least as many slots as this array has.
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i].SetSlot(plot.GetSlot(i));
		}
		Refresh();
	}
	
	public void SetTools(WateringPail _pail, Shears _shears, DalmatianEPI _dalmatian)
	{
		wateringPail = _pail;
		shears = _shears;
		dalmatian = _dalmatian;
	}
	
	public void SelectFlowerForSlot(Slot slot)
	{
		AudioClip thisAudioClip = (AudioClip)Resources.Load("Sounds/Effects/BGM_PlayButton", typeof(AudioClip));
		NGUITools.PlaySound(thisAudioClip);
		
		// Cost comes from the plot's flower, not from the clicked slot.
		int cost = FlowerDataManager.GetFlowerWithKey (plot.flower).GetCost ();
		
		if (CoinManager.GetTotal () < cost)
		{
			InsufficientCoinsPopup.Show ("CantAffordPlant");
		}
		else
		{
			AudioClip thisEpiAudioClip = (AudioClip)Resources.Load ("Sounds/Effects/EPI_SeedlingButton", typeof(AudioClip));
			NGUITools.PlaySound (thisEpiAudioClip);
			
			// The total is at least cost here, so the clamp only changes a negative cost, raising
			// it to 0; for example, a cost of -5 spends nothing.
			cost = Mathf.Clamp (cost, 0, CoinManager.GetTotal ());
			
			CoinManager.Spend (cost);
			
			// Lifetime and per-level spending both grow by the amount actually spent.
			int playerCurrencySpent = ValPlayerPrefs.GetInt ("spent_curr", 0);
			ValPlayerPrefs.SetInt ("spent_curr", playerCurrencySpent + cost);
			
			// Record how much this level has spent
			int levelCurrencySpent = ValPlayerPrefs.GetInt ("level_spent_curr", 0);
			ValPlayerPrefs.SetInt ("level_spent_curr", levelCurrencySpent + cost);
			
			if(TutorialManager.IsTutorialFinished () == false)
			{
				if(slot.flower == "Pink Daisy")
				{
					PlayerDataSerializer.GetPlayerData().tutorialFlower1Bought ++;
				}
				
				if(slot.flower == "Blue BellFlower")
				{
					PlayerDataSerializer.GetPlayerData().tutorialFlower2Bought ++;
				}

				if(slot.flower == "Yellow CallaLily")
				{
					PlayerDataSerializer.GetPlayerData().tutorialFlower3Bought ++;
				}
			}
			
			slot.flower = plot.flower;
			// A bought flower goes straight to Bloom.
			slot.state = Slot.State.Bloom;
			
			for (int i = 0; i < slots.Length; i++)
			{
				// Matches by reference to find the view for this slot and animate it from the
				// plant button.
				if (slots[i].GetSlot() == slot)
				{
					slots[i].AnimateFlyingSeedling(plantButton.gameObject.transform.position);
					break;
				}
			}
		}
	}
	
	public void Refresh()
	{
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i].Refresh(false);
		}
		
		// Hides all signs first so only the one for the current flower's category shows; an
		// unknown flower leaves all of them hidden.
		smallSign.SetActive(false);
		largeSign.SetActive(false);
		specialSign.SetActive(false);
		
		Flower flower = FlowerDataManager.GetFlowerWithKey(plot.flower);
		
		if (flower != null)
		{
			if (flower.group.category == FlowerGroup.Category.Small)
			{
				smallSign.SetActive(true);
				smallColor.color = Flower.GetColorForFlowerColor(flower.primaryColor);
			}
			else if (flower.group.category == FlowerGroup.Category.Large)
			{
				largeSign.SetActive(true);
				largeColor.color = Flower.GetColorForFlowerColor(flower.primaryColor);
			}
			else if (flower.group.category == FlowerGroup.Category.Special)
			{
				// Special flowers show two colors, the other categories only the primary one.
				specialSign.SetActive(true);
				specialColor.color = Flower.GetColorForFlowerColor(flower.primaryColor);
				specialColor2.color = Flower.GetColorForFlowerColor(flower.secondaryColor);
			}
		}
	}
	
	public void Clear()
	{
		// Clears the data, then Refresh redraws the slots and signs from it.
		plot.Clear ();
		Refresh();
	}
	
	public void HideAllPriceTags()
	{
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i].HidePriceTag ();
		}
	}

	public void EnableCutting()
	{
		cuttingEnabled = true;
	}
	
	public void DisableCutting()
	{
		cuttingEnabled = false;
	}

	public bool IsCuttingEnabled()
	{
		return cuttingEnabled;
	}

	public bool AreAllFlowersCut()
	{
		// True when no slot is in Bloom, including when the slots array is empty.
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i].GetSlot().state == Slot.State.Bloom)
			{
				return false;
			}
		}
		
		return true;
	}

	public bool AreAllFlowersBloom()
	{
		// True only when every slot is in Bloom; an empty array also gives true.
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i].GetSlot().state != Slot.State.Bloom)
			{
				return false;
			}
		}
		
		return true;
	}

	public bool IsFull()
	{
		for (int i = 0; i < slots.Length; i++)
		{
			// Any state other than Hole, Bud included, counts as filled.
			if (slots[i].GetSlot().state == Slot.State.Hole)
			{
				return false;
			}
		}
		
		return true;
	}
	
	public void SlotClicked(ExpandedPlotSlot s)
	{
		Slot slot = s.GetSlot();
		
		// Clicks on filled slots are ignored.
		if (slot.IsEmpty())
		{
			SelectFlowerForSlot(slot);
		}
	}

	public void SlotRefreshed(ExpandedPlotSlot s, bool created)
	{
		// A newly created flower fires expandedPlotSlotFlowerAdded before the general refresh
		// event.
		if (created == true && expandedPlotSlotFlowerAdded != null)
		{
			expandedPlotSlotFlowerAdded(s);
		}

		if (expandedPlotSlotRefreshed != null)
		{
			expandedPlotSlotRefreshed(s);
		}
	}
}

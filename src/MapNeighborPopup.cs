using UnityEngine;

/// <summary>
/// A neighbour's popup on the map (Prefabs/MapNeighborPopup): its name, its three colours and the
/// meter of how far the basket of those colours meets its needs. Visit hands the neighbour and the
/// basket to the Neighbor scene; before the tutorial's first neighbour game a basket that meets the
/// neighbour's minimum wins here on the map instead. Closing tells whether the neighbour was won.
/// </summary>
public class MapNeighborPopup : MonoBehaviour, EscapeKeyHandler
{
	public delegate void MapNeighborPopupCreated(MapNeighborPopup popup);
	public static MapNeighborPopupCreated mapNeighborPopupCreated;
	
	public delegate void Closed(MapNeighborPopup popup, string neighborKey, bool win);
	public Closed closed;
	
	public tk2dTextMesh nameLabel;
	public ColorIndicator colorIndicator;
	public GardenBasketMeter meter;
	
	private Neighbor neighbor;
	
	private void Awake()
	{
		EscapeKeyListener.Add(this);
	}
	
	private void OnDestroy()
	{
		EscapeKeyListener.Remove(this);
	}
	
	/// <summary>
	/// The basket goes to the scene data at once, since FlowerRequirement reads the meter's values
	/// from it.
	/// </summary>
	public void SetNeighbor(Neighbor _neighbor)
	{
		neighbor = _neighbor;
		nameLabel.text = neighbor.name;
		colorIndicator.SetColors(neighbor.colorA, neighbor.colorB, neighbor.colorC);
		
		ConsolidatedBasket consolidatedBasket = PlayerDataSerializer.GetPlayerData().consolidatedBasket;
		Flower.Color[] colors = { neighbor.colorA, neighbor.colorB, neighbor.colorC };
		Basket basket = new Basket();
		for(int i = 0; i < colors.Length; i++)
		{
			string flower = consolidatedBasket.GetFlower(colors[i]);
			if(flower != null)
			{
				basket.SetFlowerToSlot(flower, i, consolidatedBasket.GetAmount(colors[i]));
			}
		}
		SceneDataManager.Set("Basket", basket);
		
		meter.SetNeighbor(neighbor);
		meter.UpdateProgress(FlowerRequirement.GetNeedleValue(neighbor), true);
		
		if(mapNeighborPopupCreated != null)
		{
			mapNeighborPopupCreated(this);
		}
	}
	
	public void VisitClicked()
	{
		// The tutorial's steps 2 and 4 win their neighbour on the map.
		if(!TutorialManager.IsTutorialFinished() && TutorialManager.GetCurrentTutorial() < TutorialManager.Tutorial.Cloud_PlayMinigame
			&& FlowerRequirement.MeetsMinimumFlowerRequirement(neighbor))
		{
			Close(true);
			return;
		}
		
		SceneDataManager.Set("SelectedNeighbor", neighbor.key);
		FadeOverlay.FadeToScene("Neighbor");
	}
	
	public void CloseClicked()
	{
		Close(false);
	}
	
	private void Close(bool win)
	{
		if(closed != null)
		{
			closed(this, neighbor.key, win);
		}
		Destroy(gameObject);
	}
	
	public bool EscapeKeyPressed()
	{
		// During the tutorial Escape is consumed but does not close the popup.
		if(!TutorialManager.IsTutorialFinished())
		{
			return true;
		}
		
		CloseClicked();
		return true;
	}
}

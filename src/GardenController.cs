/*
 * Runs the garden screen: it binds the sector views to saved player data, moves the camera between
 * sectors, and opens popups when a plot is clicked. Awake wires events and seeds data, and Start
 * restores the previously viewed sector and sets the button states. The navigation, market and
 * mystery-flower buttons are recomputed from player data after every sector change and after every
 * store purchase. The last centered sector is stored in SceneDataManager, so returning from
 * another scene lands on the same sector.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GardenController : MonoBehaviour, EscapeKeyHandler
{
	public delegate void SectorCentered(SectorController sectorController);
	public SectorCentered sectorCentered;
	
	public GameObject gardenUI;
	public GardenBasket gardenBasket;
	public Transform cameraTransform;
	
	public SectorController[] sectorControllers;
	public Decoration[] decorations;
	
	public TutorialHelperSecond tutorialRevamp2;
	public TutorialRevamp4 tutorialRevamp4;
	public TutorialHelperSixth tutorialRevamp6;
	public TutorialHelperTenth tutorialRevamp8;
	
	public GameObject mysteryFlowerButton;
	public tk2dTextMesh mysteryFlowerPriceLabel;
	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject mapButton;
	public GameObject marketButton;
	
	private int currentSector;

	private MysteryFlower mysteryFlower;
	
	private void Awake()
	{		
		for(int i = 0; i < sectorControllers.Length; i++)
		{
			sectorControllers[i].gardenPlotClicked += GardenPlotClicked;
		}

		// Init runs before the static purchase event is subscribed; OnDestroy removes that
		// subscription again so the static event does not keep calling a destroyed controller.
		StoreManager.Init();
		StoreManager.purchaseComplete += PurchaseComplete;

		PlayerData playerData = PlayerDataSerializer.GetPlayerData();
		// These three flower keys are added to the player's list only if they are missing, so
		// repeated visits never add duplicates.
		if(!playerData.flowers.Contains("Pink Daisy"))
		{
			playerData.flowers.Add("Pink Daisy");
		}
		if(!playerData.flowers.Contains("Blue BellFlower"))
		{
			playerData.flowers.Add("Blue BellFlower");
		}
		if(!playerData.flowers.Contains("Yellow CallaLily"))
		{
			playerData.flowers.Add("Yellow CallaLily");
		}
		
		tutorialRevamp2.Init();
		tutorialRevamp4.Init();
		tutorialRevamp6.Init();
		tutorialRevamp8.Init();
		
		EscapeKeyListener.Add(this);
	}
	
	private void Start()
	{
		gardenBasket.SetBasket(PlayerDataSerializer.GetPlayerData().consolidatedBasket);
		
		List<string> neighborKeys = PlayerDataSerializer.GetPlayerData().defeatedNeighbors;
		for(int i = 0; i < decorations.Length; i++)
		{
			Decoration d = decorations[i];
			// Each decoration starts hidden and is shown once any defeated neighbor's reward
			// equals its decorationID; several matches simply show it again.
			d.Hide();

			for(int j = 0; j < neighborKeys.Count; j++)
			{
				Neighbor n = NeighborDataManager.GetNeighborWithKey(neighborKeys[j]);
				if(n.reward == d.decorationID)
				{
					d.Show();
				}
			}
		}
		
		int index = 0;
		// The key is deleted after it is read, and CenterSector writes it again straight away, so
		// it always holds the sector viewed most recently.
		if(SceneDataManager.Contains("PreviousSector"))
		{
			index = (int)SceneDataManager.Get("PreviousSector");
			SceneDataManager.Delete("PreviousSector");
		}
		
		CenterSector(index);
		RefreshMysteryFlower();
		UpdateNavigationButtons();
		UpdateMarketButtonStatus();
		
		// main music
		MusicManager.PlayMusic("Sounds/Music/MainMusic_GardenRev1");
				
		tutorialRevamp2.PostStart();
		tutorialRevamp4.PostStart();
		tutorialRevamp6.PostStart();
		tutorialRevamp8.PostStart();
		
		FadeWait fw = gameObject.GetComponent<FadeWait>();
		// Marks the scene as ready for the FadeWait component on this same object, after the
		// sector, buttons, music and tutorials are set up.
		fw.done = true;
	}
	
	private void OnDestroy()
	{
		StoreManager.purchaseComplete -= PurchaseComplete;
		EscapeKeyListener.Remove(this);
	}
	
	public SectorController GetCurrentSector()
	{
		return sectorControllers[currentSector];
	}
	
	private Sector GetSectorData(int index)
	{
		PlayerData playerData = PlayerDataSerializer.GetPlayerData();
		
		if(index == 0)
		{
			return playerData.garden.sector1;
		}
		else if(index == 1)
		{
			return playerData.garden.sector2;
		}
		else if(index == 2)
		{
			return playerData.garden.sector3;
		}
		else if(index == 3)
		{
			return playerData.garden.sector4;
		}
		else if(index == 4)
		{
			return playerData.garden.sector5;
		}
		else if(index == 5)
		{
			return playerData.garden.sector6;
		}
        else if (index == 6)
        {
            return playerData.garden.sector7;
        }
        else if (index == 7)
        {
            return playerData.garden.sector8;
        }
        return null;
	}

	public void CenterSector(int index)
	{
		currentSector = Mathf.Clamp(index, 0, sectorControllers.Length);
		sectorControllers[index].SetSector(GetSectorData(currentSector));

		// These two toggles are overridden by UpdateNavigationButtons below, which adds the unlock
		// rules.
		leftButton.SetActive(currentSector > 0);
		rightButton.SetActive(currentSector < sectorControllers.Length - 1);
		
		// move main camera to current sector z
		Vector3 trans = sectorControllers[currentSector].gameObject.transform.localPosition;
		// The camera takes the sector's x and y but keeps its own z, so its viewing depth does not
		// change.
		trans.z = cameraTransform.localPosition.z;
		cameraTransform.localPosition = trans;

		UpdateNavigationButtons();

		// write current sector so we can place player on this screen when they come back to the garden
		SceneDataManager.Set("PreviousSector", currentSector);
		
		if(sectorCentered != null)
		{
			sectorCentered(sectorControllers[currentSector]);
		}
	}
		
	private void UpdateNavigationButtons()
	{
		leftButton.SetActive(false);
		rightButton.SetActive(false);

		// we can always lower the current sector index to move backward
		if(currentSector > 0)
		{
			leftButton.SetActive(true);
		}

		// by default, allow user to scroll to the right within the first two sectors
		if(currentSector < 2)
		{
			// Without unlock flags the right button appears only on sectors 0 and 1, so sector 2
			// is the furthest a player can scroll; with unlockAll or unlockSectors it appears
			// everywhere except the last sector.
			rightButton.SetActive(true);
		}

		// if someone has unlocked all, only then let them get to the next sector
		PlayerData pd = PlayerDataSerializer.GetPlayerData();
		if(pd.unlockAll || pd.unlockSectors)
		{
			rightButton.SetActive(true);
		}
		
		// can't exceed max sector number
		if(currentSector >= sectorControllers.Length - 1)
		{
			rightButton.SetActive(false);
		}
	}
	
	private void UpdateMarketButtonStatus()
	{
		// The market stays reachable until everything is purchased and the tutorial is finished as
		// well.
		if(Game.IsEverythingPurchased() && TutorialManager.IsTutorialFinished())
		{
			marketButton.SetActive(false);
		}
		else
		{
			marketButton.SetActive(true);
		}
	}
	
	public void ShowGardenUI()
	{
		gardenUI.SetActive(true);
	}
	
	public void HideGardenUI()
	{
		gardenUI.SetActive(false);
	}
	
	public bool CanBuyMysteryFlower()
	{
		// During the tutorial this always reports true; afterwards it needs a valid mystery flower
		// and neither unlockAll nor unlockFlowers set.
		if(!TutorialManager.IsTutorialFinished())
		{
			return true;
		}
		
		MysteryFlower tmp = GetNextValidMysteryFlower();
		if(tmp == null)
		{
			return false;
		}
		
		PlayerData pd = PlayerDataSerializer.GetPlayerData();
		if(pd.unlockAll || pd.unlockFlowers)
		{
			return false;
		}
		return true;
	}
	
	private MysteryFlower GetNextValidMysteryFlower()
	{
		if(!TutorialManager.IsTutorialFinished())
		{
			// The tutorial always uses entry 0 and leaves the saved index untouched.
			return MysteryFlowerDataManager.GetMysteryFlowerAtIndex(0);
		}

		int mysteryFlowerIndex = PlayerDataSerializer.GetPlayerData().currentMysteryFlowerIndex;

		MysteryFlower ret = null;
		// Entries whose flowerKey has no matching flower are skipped, and a null entry ends the
		// search. For example, with a saved index of 3, an unknown key at 3 and a valid entry at
		// 4, it returns entry 4 and stores 4 as the new index.
		while(ret == null)
		{
			ret = MysteryFlowerDataManager.GetMysteryFlowerAtIndex(mysteryFlowerIndex);
			if(ret != null)
			{
				Flower tmp = FlowerDataManager.GetFlowerWithKey(ret.flowerKey);
				if(tmp == null)
				{
					ret = null;
					mysteryFlowerIndex++;
				}
			}
			else
			{
				break;
			}
		}
		
		if(ret != null)
		{
			PlayerDataSerializer.GetPlayerData().currentMysteryFlowerIndex = mysteryFlowerIndex;
		}
		return ret;
	}
	
	private void RefreshMysteryFlower()
	{	
		mysteryFlower = GetNextValidMysteryFlower();
		if(CanBuyMysteryFlower())
		{	
			mysteryFlowerButton.gameObject.SetActive(true);
			mysteryFlowerPriceLabel.text = mysteryFlower.price.ToString();
			// Commit applies the new text to the tk2d text mesh.
			mysteryFlowerPriceLabel.Commit();
		}
		else
		{
			mysteryFlowerButton.gameObject.SetActive(false);		
		}
	}
	
	// BUTTONS
	private void GardenPlotClicked(SectorController sectorController, GardenPlot plot)
	{		
		// An empty plot opens the flower picker, and choosing a flower stores the plot and flower
		// in SceneDataManager for the Planter scene to read. A planted plot instead opens the
		// expanded overlay over the hidden garden UI.
		if(plot.IsEmpty())
		{
			NGUITools.PlaySound(Resources.Load("Sounds/Effects/BGM_EmptyPlot", typeof(AudioClip)) as AudioClip);
			GameObject fpp = NGUITools.AddChild(Camera.main.gameObject, Resources.Load("Prefabs/FlowerPickerPopup") as GameObject);			
			fpp.transform.localPosition += new Vector3(0f, 0f, 650f);
			FlowerPickerPopup popup = fpp.GetComponent<FlowerPickerPopup>();
			
			popup.flowerSelected += delegate(FlowerPickerPopup popup2, Flower flower)
			{
				SceneDataManager.Set("PlotToUpdate", plot.GetPlot());
				SceneDataManager.Set("SelectedFlower", flower);
				FadeOverlay.FadeToScene("Planter");
			};
			
			popup.Show();
		}
		else
		{
			NGUITools.PlaySound(Resources.Load("Sounds/Effects/BGM_ActivePlot", typeof(AudioClip)) as AudioClip);
			
			HideGardenUI();
			
			GameObject epo = NGUITools.AddChild(Camera.main.gameObject, Resources.Load("Prefabs/ExpandedPlotOverlay") as GameObject);			
			epo.transform.localPosition += new Vector3(0f, 0f, 500f);
			ExpandedPlotOverlay overlay = epo.GetComponent<ExpandedPlotOverlay>();
			
			overlay.SetPlot(plot.expandedPlotPrefab, plot.GetPlot());
			overlay.Activate();
			
			overlay.onClose += delegate(ExpandedPlotOverlay ov2, bool forcedClose)
			{
				// On close, the plot and basket are redrawn because the overlay may have changed
				// their contents; an interstitial is requested only after the tutorial is finished
				// and only if TTCommon has an instance.
				plot.Refresh();
				gardenBasket.Refresh();
				ShowGardenUI();

				if(TutorialManager.IsTutorialFinished() && TTCommon.Instance != null)
				{
					TTCommon.Instance.ShowInterstitial("interstitial");
				}
			};
		}
	}
	
	public void MarketClicked()
	{
		NGUITools.PlaySound(Resources.Load("Sounds/Effects/BGM_MarketButton", typeof(AudioClip)) as AudioClip);
		StoreManager.ShowMerchandising("Market");

		// Counts how many times the market has been opened, kept in ValPlayerPrefs under
		// GUIDE_MARKET.
		ValPlayerPrefs.SetInt("GUIDE_MARKET", ValPlayerPrefs.GetInt("GUIDE_MARKET") + 1);
	}

	public void MysteryFlowerClicked()
	{
		// With no valid mystery flower, a click only refreshes the button state.
		if(mysteryFlower == null)
		{
			RefreshMysteryFlower();
			return;
		}
		
		NGUITools.PlaySound(Resources.Load("Sounds/Effects/BGM_MysteryFlowerButton", typeof(AudioClip)) as AudioClip);
		
		GameObject ppo = NGUITools.AddChild(Camera.main.gameObject, Resources.Load("Prefabs/MysteryFlowerPopup") as GameObject);
		ppo.transform.localPosition += new Vector3(0f, 0f, 500f);
		Flower flower = FlowerDataManager.GetFlowerWithKey(mysteryFlower.flowerKey);
		MysteryFlowerPopup mfp = ppo.GetComponent<MysteryFlowerPopup>();
		mfp.SetFlower(flower, mysteryFlower.price);
		mfp.mysteryFlowerBoxOpened += delegate()
		{
			// After a box is opened, the next valid mystery flower and its price are loaded, or
			// the button is hidden.
			RefreshMysteryFlower();
		};
	}

	public void WatchVideoClicked()
	{
		// Only when the device reports no reachability at all does the offline popup appear
		// instead of the video popup.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			NoInternetConnectionAvailablePopup.Show();
		}
		else
		{
			NGUITools.PlaySound(Resources.Load("Sounds/Effects/BGM_FreeCoinButton", typeof(AudioClip)) as AudioClip);
			LoadVideoPopup.Show();
		}
	}

	public void LeftClicked()
	{
		NGUITools.PlaySound(Resources.Load("Sounds/Effects/BGM_ViewNewSector", typeof(AudioClip)) as AudioClip);
		
		CenterSector(currentSector - 1);
	}
	
	public void RightClicked()
	{	
		NGUITools.PlaySound(Resources.Load("Sounds/Effects/BGM_ViewNewSector", typeof(AudioClip)) as AudioClip);
		
		CenterSector(currentSector + 1);
	}
	
	public void MapClicked()
	{
		MusicManager.PlaySound(Resources.Load("Sounds/Effects/BGM_PlayButton", typeof(AudioClip)) as AudioClip, 1.0f);
		FadeOverlay.FadeToScene("Map");
	}
	
	// EVENTS
	private void PurchaseComplete()
	{
		// A purchase can change unlock flags and owned items, so every button that depends on them
		// is recomputed.
		RefreshMysteryFlower();
		UpdateNavigationButtons();
		UpdateMarketButtonStatus();
	}
	
	// INTERFACE EscapeKeyHandler
	public bool EscapeKeyPressed()
	{
		// The key press is reported as handled in both cases, but during the tutorial nothing else
		// happens.
		if(!TutorialManager.IsTutorialFinished())
		{
			return true;
		}
		
		MapClicked();
		return true;
	}
}

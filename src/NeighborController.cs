/*
 * Sets up and runs the neighbor scene. Start reads the selected neighbor and the player's basket
 * from SceneDataManager and loads the neighbor's background. It checks that the basket covers the
 * neighbor's three colors, then hands everything to NeighborGameController and subscribes to its
 * win and loss events. PlayerWon advances and saves progress, and both outcomes update
 * ValPlayerPrefs counters. MapClicked leaves the scene, going straight to the map when colors were
 * missing.
 */
using UnityEngine;

public class NeighborController : MonoBehaviour
{
	public NeighborGameController gameController;
	public NeighborBasket basket;
	public Transform backgroundParent;
	public ConfirmExitPopup confirmExitPopup;
	public GameObject mapButton;
	public GameObject missingColorsPopup;
	public GameObject missingColorsBlocker;
	public tk2dTextMesh missingColorsLabel;
	public TutorialHelperFourth tutorialHelperFourth;
	public TutorialHelperEighth tutorialHelperEighth;

	private void Awake()
	{

	}
	
	private void Start()
	{
		tutorialHelperFourth.Init();
		tutorialHelperEighth.Init();

		string neighborKey = (string)SceneDataManager.Get("SelectedNeighbor");
		Neighbor neighbor = NeighborDataManager.GetNeighborWithKey(neighborKey);
		// With no valid selection, Start falls back to the sixth loaded entry and overwrites its
		// colors. That entry is the shared object held by NeighborDataManager, so later lookups
		// see the change.
		if (neighbor == null)
		{
			neighbor = NeighborDataManager.GetAllNeighbors()[5];
			neighbor.colorA = Flower.Color.Green;
			neighbor.colorB = Flower.Color.Red;
			neighbor.colorC = Flower.Color.Blue;
		}
		
		Basket playerBasket = (Basket)SceneDataManager.Get("Basket");
		playerBasket = playerBasket.GetCopy();
		basket.SetBasket(playerBasket);
		
		GameObject bgPrefab = (GameObject)Resources.Load(neighbor.background);
		GameObject bg = NGUITools.AddChild(backgroundParent.gameObject, bgPrefab);
		bg.transform.localScale = bgPrefab.transform.localScale;
		
		// Read before the increment below, so the first counted visit still reports as the first.
		bool firstVisit = (PlayerDataSerializer.GetPlayerData().neighborVisits <= 0);
		bool hasAllColors = true;
		if (!HasColor(playerBasket, neighbor.colorA) || !HasColor(playerBasket, neighbor.colorB) || !HasColor(playerBasket, neighbor.colorC))
		{
			hasAllColors = false;
			ShowMissingColorsPopup(neighbor.colorA, neighbor.colorB, neighbor.colorC);
		}
		
		// Visits are counted only when all three colors are present.
		if (hasAllColors)
		{
			PlayerDataSerializer.GetPlayerData().neighborVisits++;
		}
		
		// Cleared here; only PlayerWon sets it back to true.
		SceneDataManager.Set("WonLastGame", false);
		
		float needleValue = FlowerRequirement.GetNeedleValue(neighbor);
		float colorValueA = FlowerRequirement.GetPercentageOfRequiredColor(neighbor, neighbor.colorA);
		float colorValueB = FlowerRequirement.GetPercentageOfRequiredColor(neighbor, neighbor.colorB);
		float colorValueC = FlowerRequirement.GetPercentageOfRequiredColor(neighbor, neighbor.colorC);
		float dividerValue = FlowerRequirement.GetDividerValue(neighbor);

		gameController.Setup(neighbor, playerBasket, bg, hasAllColors, firstVisit, needleValue, colorValueA, colorValueB, colorValueC, dividerValue);
		gameController.playerWon += new NeighborGameController.PlayerWon(PlayerWon);
		gameController.playerLost += new NeighborGameController.PlayerLost(PlayerLost);
		
		tutorialHelperFourth.PostStart();
		tutorialHelperEighth.PostStart();

		MusicManager.SetFadeVolume(1.0f);
		MusicManager.PlayMusic("Sounds/Music/NeighborMusic1");
		
		gameObject.GetComponent<FadeWait>().done = true;
	}
	
	public void PlayerWon()
	{
		mapButton.SetActive(false);
		confirmExitPopup.Hide();


		// Advances the neighbor index, capped to 0..12, so 12 stays 12. The visit count and
		// conversation flag are then reset and the data is saved.
		PlayerDataSerializer.GetPlayerData().currentNeighbor = Mathf.Clamp(PlayerDataSerializer.GetPlayerData().currentNeighbor + 1, 0, 12);
		PlayerDataSerializer.GetPlayerData().neighborVisits = 0;
		PlayerDataSerializer.GetPlayerData().neighborConversationPlayed = false;
		PlayerDataSerializer.Serialize();
		
		ValPlayerPrefs.SetInt("level_earn_curr", 0);
		ValPlayerPrefs.SetInt("level_spent_curr", 0);
		int x = ValPlayerPrefs.GetInt("cgls", 0);
		ValPlayerPrefs.SetInt("cgls", x + 1);
		ValPlayerPrefs.SetString("last_mini", "Succeeded");
		SceneDataManager.Set("WonLastGame", true);
	}
	
	public void PlayerLost()
	{
		mapButton.SetActive(false);
		confirmExitPopup.Hide();
		int x = ValPlayerPrefs.GetInt("cgls", 0);
		ValPlayerPrefs.SetInt("cgls", x + 1);
		ValPlayerPrefs.SetString("last_mini", "Failed");
	}
	
	/// <summary>
	/// Returns true when any slot's flower has the color as primary or secondary. Slots whose key
	/// finds no flower are skipped, and a basket with no matching flower gives false.
	/// </summary>
	private bool HasColor(Basket basket, Flower.Color color)
	{
		for (int i = 0; i < basket.slots.Length; i++)
		{
			BasketSlot slot = basket.slots[i];
			Flower flower = FlowerDataManager.GetFlowerWithKey(slot.flower);
			if (flower != null)
			{
				if (flower.primaryColor == color || flower.secondaryColor == color)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
	private void ShowMissingColorsPopup(Flower.Color color1, Flower.Color color2, Flower.Color color3)
	{
		missingColorsPopup.SetActive(true);
		missingColorsBlocker.SetActive(true);
		missingColorsLabel.text = color1.ToString() + ", " + color2.ToString() + ", " + color3.ToString() + "\nflowers needed.";
	}
	
	public void MapClicked()
	{
		MusicManager.PlaySound((AudioClip)Resources.Load("Sounds/Effects/BGM_PlayButton", typeof(AudioClip)), 1.0f);
		
		// The blocker stays active after the missing-colors popup closes. In that case this path
		// leaves without confirmation and without deleting the stored Basket.
		if (missingColorsBlocker.activeSelf)
		{
			FadeOverlay.FadeToScene("Map");
			return;
		}
		
		// Replaces any earlier handler on each click. Only "yes" clears the Basket and leaves; the
		// popup hides either way.
		confirmExitPopup.onClose = (bool yes) =>
		{
			if (yes)
			{
				SceneDataManager.Delete("Basket");
				FadeOverlay.FadeToScene("Map");
			}
			
			confirmExitPopup.Hide();
		};
		
		confirmExitPopup.Show();
	}
	
	public void MissingColorsPopupCloseClicked()
	{
		missingColorsPopup.SetActive(false);
		Vector3 pos = mapButton.transform.position;
		// Only the popup is hidden. The map button's z is set 10 below the still-active blocker's
		// z.
		pos.z = missingColorsBlocker.transform.position.z + -10.0f;
		mapButton.transform.position = pos;
		NGUITools.AddChild(mapButton, (GameObject)Resources.Load("Particles/Planter/NextBtn_Radiating_Rings", typeof(GameObject)));
	}
}

/*
 * Gives a guided neighbor-minigame tutorial that only runs when the saved tutorial is
 * Cloud_PlayMinigame. Init resets the player's data to a fixed garden and basket, passes the
 * neighbor and basket to the scene, and subscribes to controller and slot events. Drag hints are
 * hidden while a player turn is processed and after a win, and one is shown after each AI turn;
 * pressing a slot hides its own hint. Update hides the map buttons each frame and shows a map tap
 * once the win dialog is visible. OnDestroy advances and saves the tutorial only if the player
 * won.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialHelperEighth : MonoBehaviour
{
	/// <summary>
	/// Set only by Init when the tutorial matches; while false, Update, PostStart and OnDestroy do
	/// nothing.
	/// </summary>
	private bool isEnabled = false;

	public NeighborGameController neighborGameController;

	public NeighborBasketSlot slot1;
	public NeighborBasketSlot slot2;
	public NeighborBasketSlot slot3;

	public GameObject mapButton;
	public GameObject youWinDialog;
	public GameObject retryButton;
	public GameObject goToMapButton;
	public GameObject tapMap;
	public Tap mapTap;

	public GameObject dragRegionA;
	public GameObject dragRegionB;
	public GameObject dragRegionC;
	public Drag regionADrag;
	public Drag regionBDrag;
	public Drag regionCDrag;

	/// <summary>
	/// Set by the controller's playerWon handler and read in OnDestroy to decide whether to advance
	/// the tutorial.
	/// </summary>
	private bool playerWon = false;

	void OnDestroy()
	{
		if (isEnabled)
		{
			if (playerWon)
			{
				// Saves the enum value after Cloud_PlayMinigame, so the stored progress moves past
				// this step.
				PlayerDataSerializer.GetPlayerData().currentTutorial = TutorialManager.Tutorial.Cloud_PlayMinigame + 1;
				PlayerDataSerializer.Serialize();
			}
		}
	}

	void Update()
	{
		if (!isEnabled)
		{
			return;
		}

		// Reapplied every frame, so these buttons are hidden again even if other code turns them
		// on.
		mapButton.SetActive(false);
		goToMapButton.SetActive(false);

		Vector3 position = retryButton.transform.localPosition;
		position.y = -24;
		retryButton.transform.localPosition = position;

		// The tapMap check makes the tap show and animate once per activation rather than on every
		// frame.
		if (youWinDialog.activeSelf && youWinDialog.activeInHierarchy && !tapMap.activeSelf)
		{
			tapMap.SetActive(true);
			mapTap.Show();
			mapTap.Animate(0.5f, 0.1f, 0.6f);
		}
	}

	public void Init()
	{
		if (TutorialManager.GetCurrentTutorial() != TutorialManager.Tutorial.Cloud_PlayMinigame)
		{
			return;
		}

		isEnabled = true;

		PlayerData playerData = PlayerDataSerializer.GetPlayerData();

		// Neighbor index 1 matches the neighbor chosen below through GetAllNeighbors()[1].
		playerData.currentNeighbor = 1;
		playerData.currentMysteryFlowerIndex = 0;
		playerData.highestFreeSector = 0;

		playerData.neighborConversationPlayed = true;
		playerData.tutorialStarted = true;
		playerData.currentTutorial = TutorialManager.Tutorial.Cloud_PlayMinigame;
		playerData.currentTutorialSubStep = 0;
		playerData.tutorialFinished = false;

		// Replaces the player's flowers, garden and basket with new objects, which discards the
		// old ones.
		playerData.flowers = new List<string>();
		playerData.garden = new Garden();
		playerData.basket = new Basket();

		Plot plot1 = playerData.garden.sector1.plot1;
		Plot plot2 = playerData.garden.sector1.plot2;
		Plot plot4 = playerData.garden.sector1.plot4;

		plot1.flower = "Pink Daisy";
		// Each loop fills all six slots of one plot with that plot's flower as buds; plot3 is left
		// as Garden creates it.
		for (int index = 0; index < 6; ++index)
		{
			plot1.GetSlot(index).flower = plot1.flower;
			plot1.GetSlot(index).state = Slot.State.Bud;
		}

		plot2.flower = "Blue BellFlower";
		for (int index = 0; index < 6; ++index)
		{
			plot2.GetSlot(index).flower = plot2.flower;
			plot2.GetSlot(index).state = Slot.State.Bud;
		}

		plot4.flower = "Yellow CallaLily";
		for (int index = 0; index < 6; ++index)
		{
			plot4.GetSlot(index).flower = plot4.flower;
			plot4.GetSlot(index).state = Slot.State.Bud;
		}

		// Puts the three plot flowers into basket slots 0, 1 and 2, each with the same argument 6.
		playerData.basket.SetFlowerToSlot(plot1.flower, 0, 6);
		playerData.basket.SetFlowerToSlot(plot2.flower, 1, 6);
		playerData.basket.SetFlowerToSlot(plot4.flower, 2, 6);

		SceneDataManager.Set("SelectedNeighbor", NeighborDataManager.GetAllNeighbors()[1].key);
		SceneDataManager.Set("Basket", PlayerDataSerializer.GetPlayerData().basket.GetCopy());

		// Hints start hidden with every slot collider disabled, so nothing can be dragged before
		// the first finishedProcessingAITurn.
		HideDrag();

		neighborGameController.playerWon += delegate ()
		{
			playerWon = true;

			HideDrag();
		};

		// Each slot handler stops and hides only its own region's hint, and only while it is
		// visible.
		slot1.pressed += delegate ()
		{
			if (dragRegionA.activeSelf)
			{
				regionADrag.Stop();
				dragRegionA.SetActive(false);
			}
		};

		slot2.pressed += delegate ()
		{
			if (dragRegionB.activeSelf)
			{
				regionBDrag.Stop();
				dragRegionB.SetActive(false);
			}
		};

		slot3.pressed += delegate ()
		{
			if (dragRegionC.activeSelf)
			{
				regionCDrag.Stop();
				dragRegionC.SetActive(false);
			}
		};

		neighborGameController.startedProcessingPlayerTurn += delegate ()
		{
			HideDrag();
		};

		neighborGameController.finishedProcessingAITurn += delegate ()
		{
			ShowDrag();
		};
	}

	public void PostStart()
	{
		if (!isEnabled)
		{
			return;
		}

		// The negative check means Start is called only when Get reports a negative value for this
		// timer.
		if (Stopwatch.Get("minigame 2") < 0)
		{
			Stopwatch.Start("minigame 2");
		}
	}

	private void ShowDrag()
	{
		// Clearing first keeps at most one hint and one slot collider active. Regions are tried in
		// the order A, B, C; if A and C both have a cloud past index 0, only A's hint and slot1
		// are enabled.
		HideDrag();

		if (neighborGameController.neighborGame.HasCloudInRegionPastIndex(NeighborGame.Region.A, 0))
		{
			dragRegionA.SetActive(true);
			regionADrag.Show(1f, false);
			slot1.collider.enabled = true;
		}
		else if (neighborGameController.neighborGame.HasCloudInRegionPastIndex(NeighborGame.Region.B, 0))
		{
			dragRegionB.SetActive(true);
			regionBDrag.Show(2f, false);
			slot2.collider.enabled = true;
		}
		else if (neighborGameController.neighborGame.HasCloudInRegionPastIndex(NeighborGame.Region.C, 0))
		{
			dragRegionC.SetActive(true);
			regionCDrag.Show(2f, false);
			slot3.collider.enabled = true;
		}
	}

	/// <summary>
	/// Stops all three drag animations, hides their regions and disables every slot collider until
	/// ShowDrag enables one again.
	/// </summary>
	private void HideDrag()
	{
		regionADrag.Stop();
		regionBDrag.Stop();
		regionCDrag.Stop();

		dragRegionA.SetActive(false);
		dragRegionB.SetActive(false);
		dragRegionC.SetActive(false);

		slot1.collider.enabled = false;
		slot2.collider.enabled = false;
		slot3.collider.enabled = false;
	}
}

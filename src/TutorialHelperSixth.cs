/*
 * Runs a plant-and-water garden tutorial when the saved tutorial is 5. Init rebuilds the garden
 * with budding plots and subscribes to the static overlay-created event, and PostStart immediately
 * highlights the first plot. Each opened overlay increments currentPlot, and its close handler
 * returns the finished plot to its saved parent and position, then highlights the next plot or
 * finally the play button. After the third plot closes, the saved tutorial moves to
 * Cloud_PlayMinigame and is written out. Init must run before PostStart.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialHelperSixth : MonoBehaviour
{
	/// <summary>
	/// Only Init sets this, so PostStart does nothing unless the saved tutorial was 5.
	/// </summary>
	private bool isEnabled = false;

	public GameObject tapFlowers1;
	public GameObject tapFlowers2;
	public GameObject tapFlowers3;
	public GameObject tapPlay;

	public Transform plot1;
	public Tap plot1Tap;
	public Transform plot2;
	public Tap plot2Tap;
	public Transform plot3;
	public Tap plot3Tap;
	public Transform playButton;
	public Tap playTap;

	private Transform plot1PreviousParent;
	private Vector3 plot1PreviousLocalPosition;

	private Transform plot2PreviousParent;
	private Vector3 plot2PreviousLocalPosition;

	private Transform plot3PreviousParent;
	private Vector3 plot3PreviousLocalPosition;

	/// <summary>
	/// Overlays opened so far; values 1 to 3 select the steps in order, and any later overlay
	/// matches no close branch.
	/// </summary>
	private int currentPlot = 0;

	private void OnDestroy()
	{
		// Destroying this helper saves nothing, unlike TutorialHelperSecond; progress is saved
		// only after the third plot closes.
		ExpandedPlotOverlay.expandedPlotOverlayCreated -= new ExpandedPlotOverlay.ExpandedPlotOverlayCreated(ExpandedPlotOverlayCreated);
	}

	public void Init()
	{
		if(TutorialManager.GetCurrentTutorial() != 5)
		{
			return;
		}

		isEnabled = true;

		// Seeds the same fresh layout as TutorialHelperSecond, but every slot starts as Bud: five
		// in plot1, three in plot2 and four in plot4.
		PlayerData playerData = PlayerDataSerializer.GetPlayerData();
		playerData.currentNeighbor = 1;
		playerData.currentMysteryFlowerIndex = 0;
		playerData.highestFreeSector = 0;
		playerData.neighborConversationPlayed = true;
		playerData.currentTutorial = 5;
		playerData.currentTutorialSubStep = 0;
		playerData.tutorialFinished = false;

		playerData.flowers = new List<string>();
		playerData.garden = new Garden();
		playerData.basket = new Basket();

		Plot plot1 = playerData.garden.sector1.plot1;
		Plot plot2 = playerData.garden.sector1.plot2;
		Plot plot4 = playerData.garden.sector1.plot4;

		plot1.flower = "Pink Daisy";
		for(int i = 0; i < 5; i++)
		{
			plot1.GetSlot(i).flower = plot1.flower;
			plot1.GetSlot(i).state = Slot.State.Bud;
		}
		plot2.flower = "Blue BellFlower";
		for(int i = 0; i < 3; i++)
		{
			plot2.GetSlot(i).flower = plot2.flower;
			plot2.GetSlot(i).state = Slot.State.Bud;
		}
		plot4.flower = "Yellow CallaLily";
		for(int i = 0; i < 4; i++)
		{
			plot4.GetSlot(i).flower = plot4.flower;
			plot4.GetSlot(i).state = Slot.State.Bud;
		}

		tapFlowers1.SetActive(false);
		tapFlowers2.SetActive(false);
		tapFlowers3.SetActive(false);

		ExpandedPlotOverlay.expandedPlotOverlayCreated += new ExpandedPlotOverlay.ExpandedPlotOverlayCreated(ExpandedPlotOverlayCreated);
	}

	public void PostStart()
	{
		if(isEnabled == false)
		{
			return;
		}

		tapFlowers1.SetActive(true);
		plot1PreviousParent = plot1.parent;
		plot1PreviousLocalPosition = plot1.localPosition;
		plot1.parent = tapFlowers1.transform;
		// Adding -(z + 10) leaves the plot at local z -10 under tapFlowers1; for example, a local
		// z of 3 becomes 3 - 13 = -10.
		plot1.localPosition += new Vector3(0, 0, -(plot1.localPosition.z + 10.0f));
		plot1Tap.Animate(0.5f, 0.1f, 0.6f);

		Stopwatch.Start("seedling tutorial");
	}

	private void ExpandedPlotOverlayCreated(ExpandedPlotOverlay overlay)
	{
		currentPlot++;

		tapFlowers1.SetActive(false);
		tapFlowers2.SetActive(false);
		tapFlowers3.SetActive(false);

		// Only the first overlay gets the plant-and-water tutorial turned on.
		overlay.EnablePlantWaterTutorial(currentPlot == 1);

		if (currentPlot == 1) //pink
		{
			// Looks up the PlantWaterTutorial under the first overlay and starts the next
			// Stopwatch label when its seedling and water steps complete.
			PlantWaterTutorial plantWaterTutorial = overlay.gameObject.GetComponentInChildren<PlantWaterTutorial>();
			plantWaterTutorial.seedlingCompleted += delegate { Stopwatch.Start("water tutorial"); };
			plantWaterTutorial.waterCompleted += delegate { Stopwatch.Start("cut/complete pink"); };
		}

		// The close handler is attached to each overlay, so each close drives the next step.
		overlay.onClose += new ExpandedPlotOverlay.OnClose(ExpandedPlotOverlayClosed);
	}

	private void ExpandedPlotOverlayClosed(ExpandedPlotOverlay overlay, bool forcedClose)
	{
		// Each close restores the finished plot from its saved parent and position, then
		// reparents, lifts and animates the next target.
		if(currentPlot == 1)
		{
			plot1.parent = plot1PreviousParent;
			plot1.localPosition = plot1PreviousLocalPosition;
			tapFlowers2.SetActive(true);
			plot2PreviousParent = plot2.parent;
			plot2PreviousLocalPosition = plot2.localPosition;
			plot2.parent = tapFlowers2.transform;
			plot2.localPosition += new Vector3(0, 0, -(plot2.localPosition.z + 10.0f));
			plot2Tap.Animate(0.5f, 0.1f, 0.6f);
			Stopwatch.Start("do blue");
		}
		else if(currentPlot == 2)
		{
			plot2.parent = plot2PreviousParent;
			plot2.localPosition = plot2PreviousLocalPosition;
			tapFlowers3.SetActive(true);
			plot3PreviousParent = plot3.parent;
			plot3PreviousLocalPosition = plot3.localPosition;
			plot3.parent = tapFlowers3.transform;
			plot3.localPosition += new Vector3(0, 0, -(plot3.localPosition.z + 10.0f));
			plot3Tap.Animate(0.5f, 0.1f, 0.6f);
			Stopwatch.Start("do yellow");
		}
		else if(currentPlot == 3)
		{
			plot3.parent = plot3PreviousParent;
			plot3.localPosition = plot3PreviousLocalPosition;
			tapPlay.SetActive(true);
			playTap.Animate(0.5f, 0.1f, 0.6f);
			playButton.parent = tapPlay.transform;
			playButton.localPosition += new Vector3(0, 0, -(playButton.localPosition.z + 10.0f));

			// Progress is saved only here, once the third plot has closed.
			PlayerData playerData = PlayerDataSerializer.GetPlayerData();
			playerData.currentTutorial = TutorialManager.Tutorial.Cloud_PlayMinigame;
			PlayerDataSerializer.Serialize();
		}
	}
}

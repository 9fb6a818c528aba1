/*
 * Runs the garden tutorial step that follows tutorial 3, walking the player through three plots in
 * turn. Init refunds coins spent on tutorial flowers, rebuilds the player data with the cave
 * marked defeated, and subscribes to the expanded-plot overlay event. PostStart highlights the
 * first plot. Each overlay opened raises currentPlot, and closing it moves the highlight to the
 * next plot and finally to the play button. Closing the third overlay sets tutorial 4 as current
 * and saves it. PostStart does nothing unless Init ran with the current tutorial at 3.
 */
using UnityEngine;

public class TutorialRevamp4 : MonoBehaviour {
	private bool isEnabled;

	public GameObject tapFlowers1;
	public GameObject tapFlowers2;
    public GameObject tapFlowers3;

	public GameObject tapPlay;

    /// <summary>
    /// Scene transforms for the highlighted plots; inside Init, local Plot variables with the same
    /// names hide these fields.
    /// </summary>
    public Transform plot1;
    public Tap plot1Tap;

    public Transform plot2;
    public Tap plot2Tap;

    public Transform plot3;
    public Tap plot3Tap;

    public Transform playButton;
    public Tap playTap;
	
	/// <summary>
	/// Saved parent and local position of each plot, restored in ExpandedPlotOverlayClosed before
	/// the next plot is highlighted.
	/// </summary>
	private Transform plot1PreviousParent;
	private Vector3 plot1PreviousLocalPosition;

	private Transform plot2PreviousParent;
	private Vector3 plot2PreviousLocalPosition;

    private Transform plot3PreviousParent;
    private Vector3 plot3PreviousLocalPosition;

    /// <summary>
    /// Counts overlays opened since Init, starting at 0, so the first overlay makes it 1. It does
    /// not record which plot was tapped.
    /// </summary>
    private int currentPlot;

	void OnDestroy () {
		// The overlay handler stays subscribed for the object's lifetime, so this is the only
		// place it is removed.
		ExpandedPlotOverlay.expandedPlotOverlayCreated -= ExpandedPlotOverlayCreated;
	}
	
	public void Init () {
        if (TutorialManager.GetCurrentTutorial() == 3) {
            isEnabled = true;

            PlayerData playerData = PlayerDataSerializer.GetPlayerData();
		
                        // Refunds the cost of each tutorial flower bought, for example 2 Pink
                        // Daisy at a cost of 10 adds 20. The counters are zeroed next so a repeat
                        // Init cannot refund them again.
                        CoinManager.AddReal(playerData.tutorialFlower1Bought * FlowerDataManager.GetFlowerWithKey("Pink Daisy").GetCost());
                        CoinManager.AddReal(playerData.tutorialFlower2Bought * FlowerDataManager.GetFlowerWithKey("Blue BellFlower").GetCost());
                        CoinManager.AddReal(playerData.tutorialFlower3Bought * FlowerDataManager.GetFlowerWithKey("Yellow CallaLily").GetCost());

            playerData.tutorialFlower1Bought = 0;
            playerData.tutorialFlower2Bought = 0;
            playerData.tutorialFlower3Bought = 0;

            playerData.currentMysteryFlowerIndex = 0;
            playerData.highestFreeSector = 0;
            playerData.tutorialStarted = true;
            playerData.currentTutorial = 3;
            playerData.tutorialFinished = false;
            playerData.flowers = new System.Collections.Generic.List<string>();
            playerData.defeatedNeighbors = new System.Collections.Generic.List<string>();
			
            // Replacing the garden and basket discards earlier progress, and the basket is left as
            // newly built here.
            playerData.garden = new Garden();
            playerData.consolidatedBasket = new ConsolidatedBasket();

            // The cave counts as beaten before this step starts.
            playerData.defeatedNeighbors.Add("CAVE");

            // Make all the flowers buds
            Plot plot1 = playerData.garden.sector1.plot1;
            Plot plot2 = playerData.garden.sector1.plot2;
            Plot plot4 = playerData.garden.sector1.plot4;

            plot1.flower = "Pink Daisy";
            for (int i = 0; i < 5; i++) {
                plot1.GetSlot(i).flower = plot1.flower;
                plot1.GetSlot(i).state = Slot.State.Bud;
            }

            plot2.flower = "Blue BellFlower";
            for (int i = 0; i < 3; i++) {
                plot2.GetSlot(i).flower = plot2.flower;
                plot2.GetSlot(i).state = Slot.State.Bud;
            }

            plot4.flower = "Yellow CallaLily";
            for (int i = 0; i < 4; i++) {
                plot4.GetSlot(i).flower = plot4.flower;
                plot4.GetSlot(i).state = Slot.State.Bud;
            }

			// Hide all the extra stuff
			tapFlowers1.SetActive(false);
			tapFlowers2.SetActive(false);
            tapFlowers3.SetActive(false);
			
			// Not removed when an overlay opens, so every overlay increments currentPlot.
			ExpandedPlotOverlay.expandedPlotOverlayCreated += ExpandedPlotOverlayCreated;
        }
	}

	public void PostStart () {
		if (!isEnabled) {
			return;
		}
		
		gameObject.SetActive(true);
		tapFlowers1.SetActive(true);

		plot1PreviousParent = plot1.parent;
		plot1PreviousLocalPosition = plot1.localPosition;

		plot1.parent = tapFlowers1.transform;
		// Reparenting kept the world position; this forces local z to -10 under the prompt, for
		// example z 2 becomes 2 - 12 = -10.
		plot1.localPosition += new Vector3(0.0f, 0.0f, -(plot1.localPosition.z + 10.0f));
	
		plot1Tap.Animate (0.5f, 0.1f, 0.6f);
        // Starts a named timer; later calls in this class start timers for each following step.
        Stopwatch.Start("seedling tutorial");
	}
	
	private void ExpandedPlotOverlayCreated (ExpandedPlotOverlay overlay) {
		currentPlot ++;
		
		// Opening any overlay hides all three prompts, even if the player opened a plot other than
		// the highlighted one.
		tapFlowers1.SetActive(false);
		tapFlowers2.SetActive(false);
        tapFlowers3.SetActive(false);
		
		// Only the first overlay gets the plant and water walkthrough, and the child component is
		// looked up only in that case.
		overlay.EnablePlantWaterTutorial(currentPlot == 1);

        if (currentPlot == 1) {
            PlantWaterTutorial plantWaterTutorial = overlay.gameObject.GetComponentInChildren<PlantWaterTutorial>();

            plantWaterTutorial.seedlingCompleted += delegate {
                Stopwatch.Start("water tutorial");
            };

            plantWaterTutorial.waterCompleted += delegate {
                Stopwatch.Start("cut/complete pink");
            };
        }

		// Subscribed on each overlay, so each close runs ExpandedPlotOverlayClosed with the count
		// as it stands then.
		overlay.onClose += ExpandedPlotOverlayClosed;
	}
	
	private void ExpandedPlotOverlayClosed (ExpandedPlotOverlay overlay, bool forcedClose) {
		// forcedClose is ignored. The branch depends only on how many overlays have opened, and
		// counts above 3 do nothing.
		if (currentPlot == 1) {
			// Move the first plot out
			plot1.parent = plot1PreviousParent;
			plot1.localPosition = plot1PreviousLocalPosition;

			tapFlowers2.SetActive(true);
		
			plot2PreviousParent = plot2.parent;
			plot2PreviousLocalPosition = plot2.localPosition;
			
			plot2.parent = tapFlowers2.transform;
			plot2.localPosition += new Vector3(0.0f, 0.0f, -(plot2.localPosition.z + 10.0f));
			
			plot2Tap.Animate (0.5f, 0.1f, 0.6f);

            Stopwatch.Start("do blue");
		}
		else if (currentPlot == 2) {
			// Move the second plot out
            plot2.parent = plot2PreviousParent;
            plot2.localPosition = plot2PreviousLocalPosition;

            tapFlowers3.SetActive(true);

            plot3PreviousParent = plot3.parent;
            plot3PreviousLocalPosition = plot3.localPosition;

            plot3.parent = tapFlowers3.transform;
            plot3.localPosition += new Vector3(0.0f, 0.0f, -(plot3.localPosition.z + 10.0f));

            plot3Tap.Animate(0.5f, 0.1f, 0.6f);

            Stopwatch.Start("do yellow");
		}
		else if (currentPlot == 3) {
            // Restores plot3 the same way as the earlier branches, parent before local position.
            plot3.parent = plot3PreviousParent;
            plot3.localPosition = plot3PreviousLocalPosition;

            tapPlay.SetActive(true);

            playTap.Animate(0.5f, 0.1f, 0.6f);

            // The play button is reparented under the prompt after its animation starts, with
            // local z forced to -10 as for the plots.
            playButton.parent = tapPlay.transform;
            playButton.localPosition += new Vector3(0.0f, 0.0f, -(playButton.localPosition.z + 10.0f));
			
			PlayerData playerData = PlayerDataSerializer.GetPlayerData();
            // OnDestroy saves nothing, so this is the only place this class advances the tutorial.
            playerData.currentTutorial = 4;
			PlayerDataSerializer.Serialize();
        }
	}
}

/*
 * Sets up and runs the map tutorial step that follows tutorial 2. Init rebuilds the saved player
 * data into a fixed garden and basket. PostStart lifts the cave house above a tap prompt, and the
 * first neighbor popup opened puts it back. Closing that popup plays the cave's win conversation
 * after a delay, and the end of the conversation highlights the home house. PostStart does nothing
 * unless Init ran first with the current tutorial at 2, and leaving the scene with the step
 * enabled saves tutorial 3 as current.
 */
using UnityEngine;
using System.Collections;

public class TutorialRevamp3 : MonoBehaviour {
	/// <summary>
	/// Set only by Init; PostStart and the save in OnDestroy both check it.
	/// </summary>
	private bool isEnabled;

	public GameObject tapCave;
    public GameObject tapHome;

    public Transform caveParent;

    public House cave;
    public Tap caveTap;

    public MapNeighborConversation conversation;

    public House home;
    public Tap homeTap;

    /// <summary>
    /// Where the cave sat before the tutorial moved it, so MapNeighborPopupCreated can put it back.
    /// </summary>
    private Transform previousCaveParent;
    private Vector3 previousCavePosition;

	void OnDestroy () {
        MapNeighborPopup.mapNeighborPopupCreated -= MapNeighborPopupCreated;
        // Progress is saved whenever an enabled step is destroyed, whether or not the player
        // reached the conversation or the home tap.
        if (isEnabled) {
            PlayerDataSerializer.GetPlayerData().currentTutorial = 3;
            PlayerDataSerializer.Serialize();
        }
	}

	public void Init () {
        if (TutorialManager.GetCurrentTutorial() == 2) {
            isEnabled = true;
            
            // Overwrites the existing garden, basket, flower list and neighbor list, so earlier
            // progress in these fields is lost.
            PlayerData playerData = PlayerDataSerializer.GetPlayerData();

            playerData.currentMysteryFlowerIndex = 0;
            playerData.highestFreeSector = 0;
            playerData.tutorialStarted = true;
            playerData.currentTutorial = 2;
            playerData.currentTutorialSubStep = 0;
            playerData.tutorialFinished = false;
            playerData.flowers = new System.Collections.Generic.List<string>();
            playerData.defeatedNeighbors = new System.Collections.Generic.List<string>();
            

            playerData.garden = new Garden();
            playerData.consolidatedBasket = new ConsolidatedBasket();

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
           
			// The basket holds 5, 3 and 8 flowers of the same three kinds planted above.
			ConsolidatedBasket consolidatedBasket = playerData.consolidatedBasket;	
		
			consolidatedBasket.pinkAmount = 5;
			consolidatedBasket.pinkFlower = "Pink Daisy";
			
			consolidatedBasket.blueAmount = 3;
			consolidatedBasket.blueFlower = "Blue BellFlower";
			
			consolidatedBasket.yellowAmount = 8;
			consolidatedBasket.yellowFlower = "Yellow CallaLily";

            // The handler is static and unsubscribes itself in MapNeighborPopupCreated, so only
            // the first popup opened is handled; OnDestroy unsubscribes it if none was opened.
            MapNeighborPopup.mapNeighborPopupCreated += MapNeighborPopupCreated;

            tapCave.SetActive(false);
            tapHome.SetActive(false);
        }
	}
	
	public void PostStart () {
		if (!isEnabled) {
			return;
		}

		gameObject.SetActive(true);
	
        // Captured before reparenting; localPosition is relative to the old parent, so it is only
        // valid when restored under that same parent.
        previousCaveParent = cave.gameObject.transform.parent;
        previousCavePosition = cave.gameObject.transform.localPosition;
		
		// Assigning Transform.parent keeps the world position. The next line then forces local z
		// to -10 under caveParent, for example z 3 gives 3 - (3 + 10) = -10.
		cave.gameObject.transform.parent = caveParent.transform;
		cave.gameObject.transform.localPosition += new Vector3(0.0f, 0.0f, -(cave.gameObject.transform.localPosition.z + 10.0f));
		
		StartCoroutine(StartSequence());
	}
	
	private IEnumerator StartSequence () {
        // After 0.2 seconds the prompt is shown and the cave moves under it, still keeping its
        // world position.
        yield return new WaitForSeconds(0.2f);
        tapCave.SetActive(true);
        cave.gameObject.transform.parent = tapCave.transform;

        caveTap.Animate(0.5f, 0.1f, 0.6f);
	}

	private void MapNeighborPopupCreated (MapNeighborPopup popup) {
		MapNeighborPopup.mapNeighborPopupCreated -= MapNeighborPopupCreated;

		popup.closed += MapNeighborPopupClosed;
        // The parent is restored before localPosition so the saved local coordinates apply to the
        // original parent.
        cave.gameObject.transform.parent = previousCaveParent;
        cave.gameObject.transform.localPosition = previousCavePosition;
        tapCave.SetActive(false);
	}

	/// <summary>
	/// The neighbor and win arguments are ignored, so any close of the first popup leads to the
	/// cave's win conversation.
	/// </summary>
	private void MapNeighborPopupClosed (MapNeighborPopup popup, string neighbor, bool win) {
		StartCoroutine(PlayNeighborWinConversation());
	}
	
	private IEnumerator PlayNeighborWinConversation () {
		yield return new WaitForSeconds(4.50f);
		
		conversation.SetConversation(NeighborDataManager.GetNeighborWithKey("CAVE").winConversation);
		conversation.Show();
		conversation.Begin();
		
		// Subscribed after Begin and never removed here, so each completion raised after this line
		// runs ConversationCompleted.
		conversation.conversationCompleted += ConversationCompleted;
	}

	private void ConversationCompleted (string key) {
		conversation.Hide();

        tapHome.SetActive(true);
        // The home house is placed under caveParent rather than under tapHome, with its local z
        // forced to -10, and it is not moved back afterward.
        home.gameObject.transform.parent = caveParent.transform;
        home.gameObject.transform.localPosition += new Vector3(0.0f, 0.0f, -(home.gameObject.transform.localPosition.z + 10.0f));

        homeTap.Animate(0.5f, 0.1f, 0.6f);
	}
}

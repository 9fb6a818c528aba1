/*
 * Runs the map tutorial step that follows tutorial 4, in the same shape as the cave step but aimed
 * at the mansion. Init rebuilds the player data with the cave already defeated and six buds in
 * each of three plots. PostStart raises the mansion above a tap prompt, and the first neighbor
 * popup opened puts it back. Closing that popup plays the mansion's win conversation after 4.5
 * seconds, and the end of the conversation highlights the home house. Leaving the scene with the
 * step enabled saves tutorial 5 as current.
 */
using UnityEngine;
using System.Collections;

public class TutorialRevamp5 : MonoBehaviour {
    /// <summary>
    /// Set only by Init when the current tutorial is 4; PostStart and the save in OnDestroy check
    /// it.
    /// </summary>
    private bool isEnabled;

    public GameObject tapMansion;
    public GameObject tapHome;

    public Transform mansionParent;

    public House mansion;
    public Tap mansionTap;

    public MapNeighborConversation conversation;

    public House home;
    public Tap homeTap;

    /// <summary>
    /// The mansion's original parent and local position, restored when the first popup opens.
    /// </summary>
    private Transform previousMansionParent;
    private Vector3 previousMansionPosition;

    void OnDestroy() {
        MapNeighborPopup.mapNeighborPopupCreated -= MapNeighborPopupCreated;
        // The save happens on destroy whether or not the player reached the conversation or the
        // home tap.
        if (isEnabled) {
            PlayerDataSerializer.GetPlayerData().currentTutorial = 5;
            PlayerDataSerializer.Serialize();
        }
    }

    public void Init() {
        if (TutorialManager.GetCurrentTutorial() == 4) {
            isEnabled = true;

            // Discards the existing garden, basket and lists, replacing them with a fixed layout.
            PlayerData playerData = PlayerDataSerializer.GetPlayerData();

            playerData.currentMysteryFlowerIndex = 0;
            playerData.highestFreeSector = 0;
            playerData.tutorialStarted = true;
            playerData.currentTutorial = 4;
            playerData.tutorialFinished = false;
            playerData.flowers = new System.Collections.Generic.List<string>();
            playerData.defeatedNeighbors = new System.Collections.Generic.List<string>();

            playerData.garden = new Garden();
            playerData.consolidatedBasket = new ConsolidatedBasket();

            // The cave counts as beaten before this step starts.
            playerData.defeatedNeighbors.Add("CAVE");

            // Make all the flowers buds
            Plot plot1 = playerData.garden.sector1.plot1;
            Plot plot2 = playerData.garden.sector1.plot2;
            Plot plot4 = playerData.garden.sector1.plot4;

            plot1.flower = "Pink Daisy";
            for (int i = 0; i < 6; i++) {
                plot1.GetSlot(i).flower = plot1.flower;
                plot1.GetSlot(i).state = Slot.State.Bud;
            }

            plot2.flower = "Blue BellFlower";
            for (int i = 0; i < 6; i++) {
                plot2.GetSlot(i).flower = plot2.flower;
                plot2.GetSlot(i).state = Slot.State.Bud;
            }

            plot4.flower = "Yellow CallaLily";
            for (int i = 0; i < 6; i++) {
                plot4.GetSlot(i).flower = plot4.flower;
                plot4.GetSlot(i).state = Slot.State.Bud;
            }

            // The basket holds 6, 6 and 12 of the three planted kinds.
            ConsolidatedBasket consolidatedBasket = playerData.consolidatedBasket;

            consolidatedBasket.pinkAmount = 6;
            consolidatedBasket.pinkFlower = "Pink Daisy";

            consolidatedBasket.blueAmount = 6;
            consolidatedBasket.blueFlower = "Blue BellFlower";

            consolidatedBasket.yellowAmount = 12;
            consolidatedBasket.yellowFlower = "Yellow CallaLily";

            // Handled once: the handler removes itself on the first popup, or in OnDestroy.
            MapNeighborPopup.mapNeighborPopupCreated += MapNeighborPopupCreated;

            tapMansion.SetActive(false);
            tapHome.SetActive(false);
        }
    }

    public void PostStart() {
        if (!isEnabled) {
            return;
        }

        gameObject.SetActive(true);

        previousMansionParent = mansion.gameObject.transform.parent;
        previousMansionPosition = mansion.gameObject.transform.localPosition;

        mansion.gameObject.transform.parent = mansionParent.transform;
        // Reparenting keeps the world position; this line then forces local z to -10, for example
        // 4 - (4 + 10) = -10.
        mansion.gameObject.transform.localPosition += new Vector3(0.0f, 0.0f, -(mansion.gameObject.transform.localPosition.z + 10.0f));

        StartCoroutine(StartSequence());
    }

    private IEnumerator StartSequence() {
        // After 0.2 seconds the prompt appears and the mansion moves under it, still keeping its
        // world position.
        yield return new WaitForSeconds(0.2f);
        tapMansion.SetActive(true);
        mansion.gameObject.transform.parent = tapMansion.transform;

        mansionTap.Animate(0.5f, 0.1f, 0.6f);
    }

    private void MapNeighborPopupCreated(MapNeighborPopup popup) {
        MapNeighborPopup.mapNeighborPopupCreated -= MapNeighborPopupCreated;

        // The popup's close is hooked before the mansion is restored; the parent is set before
        // localPosition so the saved local coordinates match.
        popup.closed += MapNeighborPopupClosed;
        mansion.gameObject.transform.parent = previousMansionParent;
        mansion.gameObject.transform.localPosition = previousMansionPosition;
        tapMansion.SetActive(false);
    }

    /// <summary>
    /// The neighbor and win arguments are not checked, so any close plays the win conversation.
    /// </summary>
    private void MapNeighborPopupClosed(MapNeighborPopup popup, string neighbor, bool win) {
        StartCoroutine(PlayNeighborWinConversation());
    }

    private IEnumerator PlayNeighborWinConversation() {
        yield return new WaitForSeconds(4.50f);

        conversation.SetConversation(NeighborDataManager.GetNeighborWithKey("MANSION").winConversation);
        conversation.Show();
        conversation.Begin();

        // Subscribed after Begin and never removed here, so each completion raised after this line
        // runs ConversationCompleted.
        conversation.conversationCompleted += ConversationCompleted;
    }

    private void ConversationCompleted(string key) {
        conversation.Hide();

        tapHome.SetActive(true);
        // The home house is placed under mansionParent rather than under tapHome, with its local z
        // forced to -10, and it is not moved back.
        home.gameObject.transform.parent = mansionParent.transform;
        home.gameObject.transform.localPosition += new Vector3(0.0f, 0.0f, -(home.gameObject.transform.localPosition.z + 10.0f));

        homeTap.Animate(0.5f, 0.1f, 0.6f);
    }
}

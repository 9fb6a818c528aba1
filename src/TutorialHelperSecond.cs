/*
 * Drives a scripted garden tutorial one step at a time. When the saved tutorial is 1, Init
 * rebuilds the player's garden with blooming plots and subscribes to the static overlay-created
 * event, and PostStart then shows the first speech bubble. Clicks finish or advance the intro
 * text, while Update polls each speech bubble and, once it stops animating, lifts the matching
 * plot or the play button into a highlight layer. Each opened plot overlay increments currentPlot,
 * and its close handler restores the plot and shows the next step. Init must run before PostStart
 * and PlaySound, because Init creates the audio source.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialHelperSecond : MonoBehaviour
{
	/// <summary>
	/// Only Init sets this, when the saved tutorial is 1, and nothing here clears it, so it gates
	/// PostStart and the save in OnDestroy for the component's whole life.
	/// </summary>
	private bool isEnabled = false;

	public GameObject intro;
	public GameObject tapFlowers1;
	public GameObject tapRest;
	public GameObject tapFlowers2;
	public GameObject tapFlowers3;
	public GameObject playMessage;
	public GameObject tapPlay;

	public TutorialSpeechBubble introSpeechBubble;
	public Transform plot1;
	public Tap plot1Tap;
	public TutorialSpeechBubble tapRestSpeechBubble;
	public Transform plot2;
	public Tap plot2Tap;
	public Transform plot3;
	public Tap plot3Tap;
	public TutorialSpeechBubble playSpeechBubble;
	public Transform playButton;
	public Tap playTap;

	public GameObject lily;

	private Transform plot1PreviousParent;
	private Vector3 plot1PreviousLocalPosition;

	private Transform plot2PreviousParent;
	private Vector3 plot2PreviousLocalPosition;

	private Transform plot3PreviousParent;
	private Vector3 plot3PreviousLocalPosition;

	/// <summary>
	/// Counts intro clicks made after the first message; at 2 the intro text is done and Update
	/// hands over to the first tap highlight.
	/// </summary>
	private int introCurrentText = 0;
	/// <summary>
	/// Number of plot overlays opened so far, which picks the step in both overlay handlers; past 3
	/// the close handler matches no branch and does nothing.
	/// </summary>
	private int currentPlot = 0;

	private AudioSource audioSource;

	private void OnDestroy()
	{
		// Removing with a fresh delegate works because delegates compare equal by target and
		// method, so the static event drops this instance's handler and no longer holds a
		// destroyed component.
		ExpandedPlotOverlay.expandedPlotOverlayCreated -= new ExpandedPlotOverlay.ExpandedPlotOverlayCreated(ExpandedPlotOverlayCreated);

		// Because isEnabled is never reset here, this records tutorial 2 and saves whenever an
		// enabled helper is destroyed.
		if(isEnabled == true) //if were still showing the tutorial, track when they closed out on it
		{
			PlayerDataSerializer.GetPlayerData().currentTutorial = 2;
			PlayerDataSerializer.Serialize();
		}
	}

	void Update()
	{
		// Polled every frame: each branch waits for its bubble to stop animating and checks that
		// the highlight is still inactive, so each Show method runs once; the overlay handler
		// later hides intro and tapRest so those branches stop matching.
		if(intro.activeSelf == true && introCurrentText == 2)
		{
			if(introSpeechBubble.IsAnimating() == false && tapFlowers1.activeSelf == false)
			{
				ShowTapFlowers1();
			}
		}
		else if(tapRest.activeSelf == true)
		{
			if(tapRestSpeechBubble.IsAnimating() == false && tapFlowers2.activeSelf == false)
			{
				ShowTapFlowers2();
			}
		}
		else if(playMessage.activeSelf == true)
		{
			if(playSpeechBubble.IsAnimating() == false && tapPlay.activeSelf == false)
			{
				ShowPlay();
			}
		}
	}

	void OnClick()
	{
		// A click while text is animating only finishes it through Clicked, and only a click on
		// finished text advances introCurrentText; on the later bubbles a click can only finish
		// the animation, because those steps advance by tapping plots.
		if(intro.activeSelf == true)
		{
			if(introSpeechBubble.IsAnimating() == true)
			{
				introSpeechBubble.Clicked();
			}
			else
			{
				introCurrentText++;

				if(introCurrentText == 1)
				{
					introSpeechBubble.SetText("^C70196EFFHere you'll plant, grow and cut flowers for friends.");
					PlaySound("Sounds/Neighbors/Lily/L_GV1_HereYoullPlantGrow");
				}
				else if(introCurrentText == 2)
				{
					introSpeechBubble.SetText("^C70196EFFTap the pink flowers.");
					PlaySound("Sounds/Neighbors/Lily/L_GV1_TapThePinkFlowers");
					// Scaling the continue prompt to zero hides it without deactivating it, since
					// the user must now tap the plot rather than the bubble.
					introSpeechBubble.tapAnywhereToContinue.transform.localScale = Vector3.zero;
				}
			}
		}
		else if(tapRest.activeSelf == true)
		{
			if(tapRestSpeechBubble.IsAnimating() == true)
			{
				tapRestSpeechBubble.Clicked();
			}
		}
		else if(playMessage.activeSelf == true)
		{
			if(playSpeechBubble.IsAnimating() == true)
			{
				playSpeechBubble.Clicked();
			}
		}
	}

	public void Init()
	{
		// For any other tutorial this returns with isEnabled false, leaving saved data untouched
		// and the overlay event unsubscribed.
		if(TutorialManager.GetCurrentTutorial() != 1)
		{
			return;
		}

		isEnabled = true;

		PlayerData playerData = PlayerDataSerializer.GetPlayerData();
		playerData.currentNeighbor = 0; //this is the tutorial-first time lily
		playerData.currentMysteryFlowerIndex = 0;
		playerData.highestFreeSector = 0;
		playerData.neighborConversationPlayed = true;
		playerData.tutorialStarted = true;
		playerData.currentTutorial = 1;
		playerData.currentTutorialSubStep = 0;
		playerData.tutorialFinished = false;

		// Fresh flowers, garden and basket give the same starting layout every time: five blooming
		// Pink Daisy slots in plot1, three Blue BellFlower in plot2 and four Yellow CallaLily in
		// plot4.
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
			plot1.GetSlot(i).state = Slot.State.Bloom;
		}
		plot2.flower = "Blue BellFlower";
		for(int i = 0; i < 3; i++)
		{
			plot2.GetSlot(i).flower = plot2.flower;
			plot2.GetSlot(i).state = Slot.State.Bloom;
		}
		plot4.flower = "Yellow CallaLily";
		for(int i = 0; i < 4; i++)
		{
			plot4.GetSlot(i).flower = plot4.flower;
			plot4.GetSlot(i).state = Slot.State.Bloom;
		}

		intro.SetActive(false);
		tapFlowers1.SetActive(false);
		tapRest.SetActive(false);
		tapFlowers2.SetActive(false);
		tapFlowers3.SetActive(false);
		tapPlay.SetActive(false);

		// Each overlay opened while subscribed advances currentPlot, so the subscription waits
		// until the tutorial is known to be active.
		ExpandedPlotOverlay.expandedPlotOverlayCreated += new ExpandedPlotOverlay.ExpandedPlotOverlayCreated(ExpandedPlotOverlayCreated);

		// PlaySound reads audioSource, so calling it before Init has created the source here would
		// fail.
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.playOnAwake = false;
	}

	public void PostStart()
	{
		if(isEnabled == false)
		{
			return;
		}

		lily.transform.localPosition += new Vector3(0.0f, 0.0f, -1600.0f);

		intro.SetActive(true);
		introSpeechBubble.SetText("^C70196EFFThis is your flower garden.");
		PlaySound("Sounds/Neighbors/Lily/L_GV1_ThisIsYourFlowerGarden");

		Stopwatch.Start("cottage convo");
	}

	private void PlaySound(string path)
	{
		//if we currently have a sound, unload it first
		AudioClip audioClip = audioSource.clip;
		if(audioClip != null)
		{
			Resources.UnloadAsset(audioClip);
			audioClip = null;
		}

		//load the new sound
		audioClip = (AudioClip)Resources.Load(path, typeof(AudioClip));
		audioSource.clip = audioClip;
		audioSource.volume = 1.0f * NGUITools.soundVolume;
		audioSource.Play();
	}

	private void ShowTapFlowers1()
	{
		// Turning off the intro collider stops further intro clicks once the tap step begins.
		intro.collider.enabled = false;
		tapFlowers1.SetActive(true);
		// The parent and local position are saved so that the close handler can put the plot back
		// exactly.
		plot1PreviousParent = plot1.parent;
		plot1PreviousLocalPosition = plot1.localPosition;
		plot1.parent = tapFlowers1.transform;
		// Adding -(z + 10) leaves local z at -10 under the highlight: a plot whose local z is 4
		// after reparenting gets 4 - 14 = -10.
		plot1.localPosition += new Vector3(0, 0, -(plot1.localPosition.z + 10.0f));
		plot1Tap.Animate(0.5f, 0.1f, 0.6f);
	}

	private void ShowTapFlowers2()
	{
		tapRest.collider.enabled = false;
		tapFlowers2.SetActive(true);
		plot2PreviousParent = plot2.parent;
		plot2PreviousLocalPosition = plot2.localPosition;
		plot2.parent = tapFlowers2.transform;
		// Same move as for plot1, but the plot ends at local z -50.
		plot2.localPosition += new Vector3(0, 0, -(plot2.localPosition.z + 50.0f));
		plot2Tap.Animate(0.5f, 0.1f, 0.6f);
	}

	private void ShowPlay()
	{
		playMessage.collider.enabled = false;
		tapPlay.SetActive(true);
		playTap.Animate(0.5f, 0.1f, 0.6f);
		// Unlike the plots, the play button's parent and position are not saved, so it stays under
		// tapPlay.
		playButton.parent = tapPlay.transform;
		playButton.localPosition += new Vector3(0, 0, -(playButton.localPosition.z + 10.0f));
	}

	private void ExpandedPlotOverlayCreated(ExpandedPlotOverlay overlay)
	{
		// The number of overlays opened, not which plot was tapped, decides the step, so the steps
		// follow the order in which overlays open.
		currentPlot++;

		intro.SetActive(false);
		tapRest.SetActive(false);
		tapFlowers1.SetActive(false);
		tapFlowers2.SetActive(false);
		tapFlowers3.SetActive(false);

		// Only the first overlay gets true as the first argument.
		overlay.EnableCutTutorial(currentPlot == 1, true);
		// The close handler is attached to each new overlay, so each one reports its own close.
		overlay.onClose += new ExpandedPlotOverlay.OnClose(ExpandedPlotOverlayClosed);

		if (currentPlot == 1) Stopwatch.Start("cut pink");
		else if (currentPlot == 2) Stopwatch.Start("cut blue");
		else if (currentPlot == 3) Stopwatch.Start("cut yellow");
	}

	private void ExpandedPlotOverlayClosed(ExpandedPlotOverlay overlay, bool forcedClose)
	{
		// After plot1, tapRest is shown and Update reveals the plot2 highlight once its bubble
		// finishes; after plot2 the plot3 highlight appears at once; after plot3 the play message
		// starts and Update later shows the play button.
		if(currentPlot == 1)
		{
			plot1.parent = plot1PreviousParent;
			plot1.localPosition = plot1PreviousLocalPosition;
			tapRest.SetActive(true);
			tapRestSpeechBubble.SetText("^C70196EFFGreat! Now cut the blue and yellow flowers!");
			PlaySound("Sounds/Neighbors/Lily/L_Garden_Great");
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
		}
		else if(currentPlot == 3)
		{
			plot3.parent = plot3PreviousParent;
			plot3.localPosition = plot3PreviousLocalPosition;

			Stopwatch.Start("play button tutorial");
			playMessage.SetActive(true);
			playSpeechBubble.SetText("^C70196EFFNow tap the flashing button to take flowers to your friends!");
			PlaySound("Sounds/Neighbors/Lily/L_Garden_NowTapTheFlashing");
		}
	}
}

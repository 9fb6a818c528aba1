/*
 * Leads the player through visiting the market, opening a Mystery Flower and planting a red
 * flower, and only runs for tutorial BuyNewFlower at sub-step 0. Init refunds earlier tutorial
 * purchases, resets the player's data, hides every step object and subscribes to static
 * popup-creation events; PostStart then shows the intro. Steps advance through OnClick for the
 * three message bubbles and through handlers for the store, the mystery flower popup and the
 * flower picker popup. To highlight a control, the code reparents it under the active step object
 * and pulls it forward in z. It saves the old parent and position so a later handler can put it
 * back. Saving sub-step 1 when the picker reports a selection keeps Init from running again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialHelperTenth : MonoBehaviour
{
	/// <summary>
	/// Only PostStart checks this flag; the other handlers depend on which step object is active or
	/// on the events Init subscribes.
	/// </summary>
	private bool isEnabled = false;

	public GameObject intro;
	public GameObject tapMarket;
	public GameObject tapMysteryFlowerMessage;
	public GameObject tapMysteryFlower;
	public GameObject openMysteryFlower;
	public GameObject tapMysteryFlowerClose;
	public GameObject tapEmptyPlotMessage;
	public GameObject tapEmptyPlot;
	public GameObject tapFlower;
	public GameObject tapColor;
	public GameObject tapNext;

	public TutorialSpeechBubble introSpeechBubble;
	public Transform marketButton;
	public Tap marketTap;

	public TutorialSpeechBubble tapMysteryFlowerMessageSpeechBubble;
	public Transform mysteryFlowerTapParent;
	public Transform mysteryFlowerButton;

	public TutorialSpeechBubble tapEmptyPlotMessageSpeechBubble;
	public Transform emptyPlot;
	public Tap emptyPlotTap;

	public Tap nextTap;

	/// <summary>
	/// Counts clicks on the intro after the first message: at 0 a click swaps in the market text,
	/// at 1 it moves on to the market tap step.
	/// </summary>
	private int introMessageCount = 0;
	/// <summary>
	/// Each saved parent and position pair is stored before a control is reparented into a step
	/// object, and written back when that step ends.
	/// </summary>
	private Transform marketButtonPreviousParent;
	private Vector3 marketButtonPreviousLocalPosition;
	private Transform mysteryFlowerButtonPreviousParent;
	private Vector3 mysteryFlowerButtonPreviousLocalPosition;
	private Transform emptyPlotPreviousParent;
	private Vector3 emptyPlotPreviousLocalPosition;
	/// <summary>
	/// Comes from the mystery flower popup; it stays hidden until ShowTapMysteryFlowerClose shows
	/// it.
	/// </summary>
	private UIButtonTk2d closeButton;
	private FlowerPickerPopup flowerPickerPopup;
	/// <summary>
	/// Created in Init, so PlaySound needs Init to have run first.
	/// </summary>
	private AudioSource audioSource;

	/// <summary>
	/// Unhooks the static popup and store events so they stop calling into this destroyed object.
	/// </summary>
	void OnDestroy()
	{
		MysteryFlowerPopup.mysteryFlowerPopupCreated -= MysteryFlowerPopupCreated;
		FlowerPickerPopup.flowerPickerPopupCreated -= FlowerPickerPopupCreated;
		StoreManager.storeVisited -= StoreVisited;
		StoreManager.storeVisitFailed -= StoreVisitFailed;
	}

	/// <summary>
	/// Takes no arguments and checks the steps in order: intro, mystery flower message, then empty
	/// plot message. A click while a bubble is animating goes to that bubble's Clicked instead of
	/// advancing the step.
	/// </summary>
	void OnClick()
	{
		if (intro.activeSelf)
		{
			if (introSpeechBubble.IsAnimating())
			{
				introSpeechBubble.Clicked();
			}
			else
			{
				if (introMessageCount == 0)
				{
					introSpeechBubble.SetText("^C70196EFFYou can buy new flowers at the Market...");
					introMessageCount++;

					PlaySound("Sounds/Neighbors/Lily/L_MV3_YouCanBuyNew");
				}
				else if (introMessageCount == 1)
				{
					intro.SetActive(false);
					tapMarket.SetActive(true);

					marketButtonPreviousParent = marketButton.parent;
					marketButtonPreviousLocalPosition = marketButton.localPosition;

					marketButton.parent = tapMarket.transform;
					// Adding -(z + 10) to z always gives a local z of -10; for example, z = 5
					// becomes 5 - 15 = -10.
					marketButton.localPosition += new Vector3(0, 0, -(marketButton.localPosition.z + 10f));

					marketTap.Animate(0.5f, 0.1f, 0.6f);

					// The store events are hooked only here. StoreVisited and StoreVisitFailed
					// each unhook both of them.
					StoreManager.storeVisited += StoreVisited;
					StoreManager.storeVisitFailed += StoreVisitFailed;
				}
			}
		}
		else if (tapMysteryFlowerMessage.activeSelf)
		{
			if (tapMysteryFlowerMessageSpeechBubble.IsAnimating())
			{
				tapMysteryFlowerMessageSpeechBubble.Clicked();
			}
			else
			{
				tapMysteryFlowerMessage.SetActive(false);
				tapMysteryFlower.SetActive(true);

				// The tap prefab goes under mysteryFlowerTapParent, not under the button itself.
				GameObject tapObject = NGUITools.AddChild(mysteryFlowerTapParent.gameObject, Resources.Load("Prefabs/Tutorial/Tap", typeof(GameObject)) as GameObject);
				tapObject.GetComponent<Tap>().Animate(0.5f, 0.1f, 0.6f);

				mysteryFlowerButtonPreviousParent = mysteryFlowerButton.parent;
				mysteryFlowerButtonPreviousLocalPosition = mysteryFlowerButton.localPosition;

				mysteryFlowerButton.parent = tapMysteryFlower.transform;
				// Same arithmetic as for the market button: the local z ends at -10.
				mysteryFlowerButton.localPosition += new Vector3(0, 0, -(mysteryFlowerButton.localPosition.z + 10f));
			}
		}
		else if (tapEmptyPlotMessage.activeSelf)
		{
			if (tapEmptyPlotMessageSpeechBubble.IsAnimating())
			{
				tapEmptyPlotMessageSpeechBubble.Clicked();
			}
			else
			{
				tapEmptyPlotMessage.SetActive(false);
				tapEmptyPlot.SetActive(true);

				emptyPlotPreviousParent = emptyPlot.parent;
				emptyPlotPreviousLocalPosition = emptyPlot.localPosition;

				emptyPlot.parent = tapEmptyPlot.transform;
				emptyPlot.localPosition += new Vector3(0, 0, -(emptyPlot.localPosition.z + 10f));

				emptyPlotTap.Animate(0.5f, 0.1f, 0.6f);
			}
		}
	}

	public void Init()
	{
		// Once FlowerSelected saves sub-step 1, later calls return here and do not reset the data
		// again.
		if (TutorialManager.GetCurrentTutorial() != TutorialManager.Tutorial.BuyNewFlower || TutorialManager.GetCurrentTutorialSubStep() != 0)
		{
			return;
		}

		isEnabled = true;

		PlayerData playerData = PlayerDataSerializer.GetPlayerData();

		// Refunds the mystery flower bought during the tutorial at the first mystery flower's price.
		// The counter is zeroed before the refund saves, so running Init again cannot refund it twice.
		int refund = playerData.tutorialMysteryFlowerBought * MysteryFlowerDataManager.GetMysteryFlowerAtIndex(0).price;
		playerData.tutorialMysteryFlowerBought = 0;
		CoinManager.AddReal(refund);

		// Unlike the minigame step, this sets neighbor index 2.
		playerData.currentNeighbor = 2;
		playerData.currentMysteryFlowerIndex = 0;
		playerData.highestFreeSector = 0;

		playerData.neighborConversationPlayed = true;
		playerData.tutorialStarted = true;
		playerData.currentTutorial = TutorialManager.Tutorial.BuyNewFlower;
		playerData.currentTutorialSubStep = 0;
		playerData.tutorialFinished = false;

		playerData.flowers = new List<string>();
		playerData.garden = new Garden();
		playerData.basket = new Basket();

		Plot plot1 = playerData.garden.sector1.plot1;
		Plot plot2 = playerData.garden.sector1.plot2;
		Plot plot4 = playerData.garden.sector1.plot4;

		plot1.flower = "Pink Daisy";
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

		playerData.flowers.Add("Pink Daisy");
		playerData.flowers.Add("Blue BellFlower");
		playerData.flowers.Add("Yellow CallaLily");
		// Red Dahlia becomes an owned flower even though no plot is planted with it.
		playerData.flowers.Add("Red Dahlia");

		// Hides every step object, so only those that PostStart and later handlers turn on are
		// visible.
		intro.SetActive(false);
		tapMarket.SetActive(false);
		tapMysteryFlowerMessage.SetActive(false);
		tapMysteryFlower.SetActive(false);
		openMysteryFlower.SetActive(false);
		tapMysteryFlowerClose.SetActive(false);
		tapEmptyPlotMessage.SetActive(false);
		tapEmptyPlot.SetActive(false);
		tapFlower.SetActive(false);
		tapColor.SetActive(false);
		tapNext.SetActive(false);

		// These are static events, and OnDestroy removes both handlers.
		MysteryFlowerPopup.mysteryFlowerPopupCreated += MysteryFlowerPopupCreated;
		FlowerPickerPopup.flowerPickerPopupCreated += FlowerPickerPopupCreated;

		// Each Init adds a new AudioSource; with playOnAwake off, it plays only through PlaySound.
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.playOnAwake = false;
	}

	public void PostStart()
	{
		if (!isEnabled)
		{
			return;
		}

		intro.SetActive(true);
		introSpeechBubble.SetText("^C70196EFFThis Friend wants a new color - red!");
		PlaySound("Sounds/Neighbors/Lily/L_MV3_ThisFriendWantsA");

		// This timer starts with the intro; "plant flower" starts later, in
		// MysteryFlowerPopupClosed.
		Stopwatch.Start("buy mystery flower");
	}

	private void PlaySound(string path)
	{
		// Unloads the previous clip through Resources.UnloadAsset before loading the new one, so
		// only the latest voice line stays loaded.
		AudioClip clip = audioSource.clip;
		if (clip != null)
		{
			Resources.UnloadAsset(clip);
			clip = null;
		}
		clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;

		audioSource.clip = clip;
		// Scales the volume by NGUI's global soundVolume.
		audioSource.volume = 1f * NGUITools.soundVolume;
		audioSource.Play();
	}

	private void StoreVisited(string entryPoint, MerchandisingController controller)
	{
		// Only reacts while the market tap step is showing; store events at other times are
		// ignored and the handlers stay subscribed.
		if (tapMarket.activeSelf)
		{
			StoreManager.storeVisited -= StoreVisited;
			StoreManager.storeVisitFailed -= StoreVisitFailed;

			if (controller.closeButton != null)
			{
				GameObject tapObject = NGUITools.AddChild(controller.closeButton, Resources.Load("Prefabs/Tutorial/TapWithDarkOverlay", typeof(GameObject)) as GameObject);
				tapObject.transform.position = controller.closeButton.transform.position + new Vector3(0, 0, -10f);
				// This Animate call takes four arguments where the others take three. The overlay
				// is then moved 11 units forward in local z.
				tapObject.GetComponent<Tap>().Animate(2.0f, 0.5f, 0.1f, 0.6f);
				tapObject.GetComponent<Tap>().overlay.transform.localPosition += new Vector3(0, 0, 11);
			}

			// The mystery flower message appears when the merchandising screen closes; the lambda
			// is never removed.
			controller.merchandisingClosed += delegate ()
			{
				ShowTapMysteryFlowerMessage();
			};
		}
	}

	private void StoreVisitFailed(string entryPoint, NoInternetConnectionAvailablePopup popup)
	{
		if (tapMarket.activeSelf)
		{
			StoreManager.storeVisited -= StoreVisited;
			StoreManager.storeVisitFailed -= StoreVisitFailed;

			// If a no-connection popup exists, the step waits for it to close; otherwise it
			// advances straight away.
			if (popup != null)
			{
				popup.popupClosed += NoInternetConnectionPopupClosed;
			}
			else
			{
				ShowTapMysteryFlowerMessage();
			}
		}
	}

	private void NoInternetConnectionPopupClosed()
	{
		ShowTapMysteryFlowerMessage();
	}

	private void ShowTapMysteryFlowerMessage()
	{
		// Undoes the reparenting done in the second intro click.
		marketButton.parent = marketButtonPreviousParent;
		marketButton.localPosition = marketButtonPreviousLocalPosition;

		tapMarket.SetActive(false);
		tapMysteryFlowerMessage.SetActive(true);
		tapMysteryFlowerMessageSpeechBubble.SetText("^C70196EFF...or spend some coins for a Mystery Flower!");

		PlaySound("Sounds/Neighbors/Lily/L_MV3_OrSpendSomeCoins");
	}

	private void MysteryFlowerPopupCreated(MysteryFlowerPopup popup, UIButtonTk2d close)
	{
		mysteryFlowerButton.parent = mysteryFlowerButtonPreviousParent;
		mysteryFlowerButton.localPosition = mysteryFlowerButtonPreviousLocalPosition;

		tapMysteryFlower.SetActive(false);
		openMysteryFlower.SetActive(true);

		closeButton = close;
		// The popup's close button is hidden until four seconds after the box opens.
		closeButton.gameObject.SetActive(false);

		popup.mysteryFlowerBoxOpened += MysteryFlowerBoxOpened;
		popup.mysteryFlowerPopupClosed += MysteryFlowerPopupClosed;
	}

	private void MysteryFlowerBoxOpened()
	{
		// Invoke finds the method by its string name, so renaming ShowTapMysteryFlowerClose would
		// stop this call without a compile error.
		Invoke("ShowTapMysteryFlowerClose", 4.0f);
	}

	private void ShowTapMysteryFlowerClose()
	{
		openMysteryFlower.SetActive(false);
		tapMysteryFlowerClose.SetActive(true);
		closeButton.gameObject.SetActive(true);

		GameObject tapObject = NGUITools.AddChild(closeButton.gameObject, Resources.Load("Prefabs/Tutorial/Tap", typeof(GameObject)) as GameObject);
		tapObject.transform.position = closeButton.gameObject.transform.position + new Vector3(0, 0, -10f);
		tapObject.GetComponent<Tap>().Animate(0.5f, 0.1f, 0.6f);
	}

	private void MysteryFlowerPopupClosed()
	{
		// Moves to the empty plot message and starts the "plant flower" timer.
		tapMysteryFlowerClose.SetActive(false);
		tapEmptyPlotMessage.SetActive(true);
		tapEmptyPlotMessageSpeechBubble.SetText("^C70196EFFTo plant a new flower, start with any empty plot of dirt.");

		PlaySound("Sounds/Neighbors/Lily/L_MV3_ToPlantANew");

		Stopwatch.Start("plant flower");
	}

	private void FlowerPickerPopupCreated(FlowerPickerPopup popup)
	{
		// Puts the plot back where OnClick's empty plot step found it.
		emptyPlot.parent = emptyPlotPreviousParent;
		emptyPlot.localPosition = emptyPlotPreviousLocalPosition;

		tapEmptyPlot.SetActive(false);
		tapFlower.SetActive(true);

		flowerPickerPopup = popup;

		Vector3 nextPosition = flowerPickerPopup.flowerColorPicker.nextButton.gameObject.transform.position;
		// Moves the color picker's next button 570 units in negative world z.
		nextPosition.z += -570f;
		flowerPickerPopup.flowerColorPicker.nextButton.gameObject.transform.position = nextPosition;

		// Takes the first cell whose lower-cased key contains "dahlia", so "Red Dahlia" matches.
		// If no cell matches, no tap is shown.
		flowerPickerPopup.flowerPicker.flowerCellsLoaded += delegate (List<FlowerCell> cells)
		{
			FlowerCell cellToClick = null;
			for (int index = 0; index < cells.Count; ++index)
			{
				if (cells[index].GetFlower().key.ToLower().Contains("dahlia"))
				{
					cellToClick = cells[index];
					break;
				}
			}

			if (cellToClick != null)
			{
				StartCoroutine(ShowTapFlower(cellToClick));
			}
		};

		flowerPickerPopup.flowerPicker.flowerSelected += FlowerSelected;

		flowerPickerPopup.flowerColorPicker.swatchesLoaded += SwatchesLoaded;

		// Sets the plant popup's local z to -600, disables its no button and points a tap at yes.
		flowerPickerPopup.plantFlowerPopupShown += delegate
		{
			Vector3 position = flowerPickerPopup.plantFlowerPopup.gameObject.transform.localPosition;
			position.z = -600;
			flowerPickerPopup.plantFlowerPopup.gameObject.transform.localPosition = position;

			flowerPickerPopup.plantFlowerPopup.noButton.collider.enabled = false;

			GameObject tap = NGUITools.AddChild(flowerPickerPopup.plantFlowerPopup.yesButton, Resources.Load("Prefabs/Tutorial/Tap", typeof(GameObject)) as GameObject);
			tap.transform.localPosition = new Vector3(0, 0, -10);
			tap.GetComponent<Tap>().Animate(0.5f, 0.1f, 0.6f);

			// Removing before adding keeps at most one FlowerSelected subscription from this line
			// and the same pair in SwatchesLoaded.
			flowerPickerPopup.flowerSelected -= FlowerSelected;
			flowerPickerPopup.flowerSelected += FlowerSelected;
		};
	}

	private IEnumerator ShowTapFlower(FlowerCell cell)
	{
		// Waits frame by frame while the panel's SpringPanel is enabled, then places the cell 10
		// units in front of tapFlower and the tap another 10 in front.
		SpringPanel spring = flowerPickerPopup.flowerPicker.panel.GetComponent<SpringPanel>();
		if (spring != null)
		{
			while (spring.enabled)
			{
				yield return null;
			}
		}

		Vector3 cellPosition = cell.gameObject.transform.position;
		cellPosition.z = tapFlower.transform.position.z - 10f;
		cell.gameObject.transform.position = cellPosition;

		GameObject tapObject = NGUITools.AddChild(tapFlower.gameObject, Resources.Load("Prefabs/Tutorial/Tap", typeof(GameObject)) as GameObject);
		tapObject.transform.position = cellPosition + new Vector3(0, 0, -10f);
		tapObject.GetComponent<Tap>().Animate(0.5f, 0.1f, 0.6f);

		// Turns off drag scrolling on that cell.
		cell.gameObject.GetComponent<UIDragScrollView>().enabled = false;
	}

	private void FlowerSelected(Flower flower)
	{
		// This overload handles the picker's own flowerSelected and only hides the flower tap.
		tapFlower.SetActive(false);
	}

	private void SwatchesLoaded(List<Swatch> swatches)
	{
		tapColor.SetActive(true);

		Swatch swatch = null;
		// Uses the first swatch whose color is Flower.Color.Red.
		for (int index = 0; index < swatches.Count; ++index)
		{
			if (swatches[index].GetColor() == Flower.Color.Red)
			{
				swatch = swatches[index];
				break;
			}
		}

		Vector3 tapPosition = swatch.gameObject.transform.position;
		tapPosition.z = tapColor.transform.position.z - 10f;
		swatch.gameObject.transform.position = tapPosition;

		GameObject tapObject = NGUITools.AddChild(tapColor.gameObject, Resources.Load("Prefabs/Tutorial/Tap", typeof(GameObject)) as GameObject);
		tapObject.transform.position = tapPosition + new Vector3(0, 0, -10f);
		tapObject.GetComponent<Tap>().Animate(0.5f, 0.1f, 0.6f);

		swatch.swatchClicked += delegate (Flower.Color color)
		{
			// Disabling the collider stops repeat clicks; the step then moves on to the
			// next-button tap.
			swatch.gameObject.collider.enabled = false;

			tapObject.SetActive(false);
			tapColor.SetActive(false);
			tapNext.SetActive(true);
			nextTap.Animate(0.5f, 0.1f, 0.6f);
		};

		flowerPickerPopup.flowerSelected -= FlowerSelected;
		flowerPickerPopup.flowerSelected += FlowerSelected;
	}

	/// <summary>
	/// Saves sub-step 1 right away, so the Init check at the start of this tutorial fails on later
	/// loads.
	/// </summary>
	private void FlowerSelected(FlowerPickerPopup popup, Flower flower)
	{
		PlayerData playerData = PlayerDataSerializer.GetPlayerData();
		playerData.currentTutorial = TutorialManager.Tutorial.BuyNewFlower;
		playerData.currentTutorialSubStep = 1;
		PlayerDataSerializer.Serialize();
	}
}

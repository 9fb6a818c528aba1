/*
 * Shows a close-up of one garden plot where the player plants seeds, waters buds by dragging a
 * watering pail, cuts blooms with shears into a basket, buys a watering helper, or pays to clear
 * the plot. Awake wires the button and tool events and puts every tool at rest. The caller then
 * calls SetPlot, which builds the ExpandedPlot child and hooks its slot events, and Activate,
 * which pops the pieces in one after another. Hide saves player data, shrinks everything, calls
 * onClose and destroys the overlay. The tutorial methods narrow which buttons respond and pull the
 * relevant pieces forward.
 */
using UnityEngine;
using System.Collections;

public class ExpandedPlotOverlay : MonoBehaviour, EscapeKeyHandler
{
	/// <summary>
	/// Static hook raised from SetPlot once the plot, tools and basket are in place, so listeners
	/// get an overlay that is ready to use.
	/// </summary>
	public delegate void ExpandedPlotOverlayCreated(ExpandedPlotOverlay overlay);
	public static ExpandedPlotOverlayCreated expandedPlotOverlayCreated;
	
	/// <summary>
	/// Raised at the end of _Hide, after the shrink tweens and just before the object is destroyed;
	/// the flag carries whatever was passed to Hide(bool).
	/// </summary>
	public delegate void OnClose(ExpandedPlotOverlay overlay, bool forcedToCloseBecauseUserTriedToCutWrongColoredFlower);
	public OnClose onClose;
	
	public ExpandedPlotBasket expandedPlotBasket;
	public ExpandedPlotButton plantButton;
	public ExpandedPlotButton waterButton;
	public ExpandedPlotButton cutButton;
	public ExpandedPlotButton tillButton;
	public tk2dTextMesh dalmatianPriceLabel;
	public GameObject dalmatianButton;
	public tk2dTextMesh rototillerPriceLabel;
	public Transform rototillerParticleParent;
	public GameObject closeButton;
	public GameObject blocker;
	public Transform expandedPlotParent;
	public WateringPail wateringPail;
	public Shears shears;
	public DalmatianEPI dalmatian;
	public GameObject clearPlotPopup;
	public CutTutorial cutTutorial;
	public PlantWaterTutorial plantWaterTutorial;
	public TweenScale tweenPlot;
	public TweenScale tweenBasket;
	public TweenScale tweenTill;
	public TweenScale tweenPlant;
	public TweenScale tweenWater;
	public TweenScale tweenCut;
	public TweenScale tweenDalmatian;
	public TweenScale tweenClose;
	
	private ExpandedPlot expandedPlot;
	private Plot plot;
	
	/// <summary>
	/// Set by the first Hide call so later calls do nothing; this keeps saving, onClose and Destroy
	/// to a single run.
	/// </summary>
	private bool willBeDestroyed;
	
	/// <summary>
	/// Runs before SetPlot, so plot and expandedPlot are still null here and nothing in Awake may
	/// use them.
	/// </summary>
	void Awake()
	{
		cutButton.buttonPressedDown += CutPressedDown;
		waterButton.buttonDragged += WaterDragged;
		cutButton.buttonDragged += CutDragged;
		plantButton.buttonClicked += PlantClicked;
		tillButton.buttonClicked += TillClicked;
		shears.shearsReleased += ShearsReleased;
		shears.doneResettingPosition += ShearsDoneResettingPosition;
		wateringPail.wateringPailReleased += WateringPailReleased;
		wateringPail.doneResettingPosition += WateringPailDoneResettingPosition;
		
		plantButton.Idle();
		waterButton.Idle();
		plantButton.Idle();
		cutButton.Idle();
		tillButton.Idle();
		wateringPail.Disable();
		shears.Disable();
		
		// The rototiller label is filled later, in SetPlot.
		dalmatianPriceLabel.text = GetDalmatianPrice().ToString();
		dalmatianPriceLabel.Commit();
		
		HideClearPlotPopup();
		
		// Paired with the Remove in OnDestroy so the listener never holds a destroyed overlay.
		EscapeKeyListener.Add(this);
	}

	void OnDestroy()
	{
		EscapeKeyListener.Remove(this);
	}
	
	public void Activate()
	{
		StartCoroutine(_Activate());
	}
	
	/// <summary>
	/// First snaps every piece to its tween start scale so nothing shows at full size. After the
	/// two frames, the delays step by 0.1 s: the plot starts at 0.1 s and the close button last at
	/// 0.8 s.
	/// </summary>
	IEnumerator _Activate()
	{
		tweenPlot.gameObject.transform.localScale = tweenPlot.from;
		tweenBasket.gameObject.transform.localScale = tweenBasket.from;
		tweenTill.gameObject.transform.localScale = tweenTill.from;
		tweenPlant.gameObject.transform.localScale = tweenPlant.from;
		tweenWater.gameObject.transform.localScale = tweenWater.from;
		tweenCut.gameObject.transform.localScale = tweenCut.from;
		tweenDalmatian.gameObject.transform.localScale = tweenDalmatian.from;
		tweenClose.gameObject.transform.localScale = tweenClose.from;
		
		yield return null;
		yield return null; // need to skip two yields because NGUI's scrollbar needs at least two frames before it
					   // is properly disabled.
		
		tweenPlot.delay = 0.1f;
		tweenBasket.delay = 0.2f;
		tweenTill.delay = 0.3f;
		tweenPlant.delay = 0.4f;
		tweenWater.delay = 0.5f;
		tweenCut.delay = 0.6f;
		tweenDalmatian.delay = 0.7f;
		tweenClose.delay = 0.8f;
		
		tweenPlot.PlayForward();
		tweenBasket.PlayForward();
		tweenTill.PlayForward();
		tweenPlant.PlayForward();
		tweenWater.PlayForward();
		tweenCut.PlayForward();
		tweenDalmatian.PlayForward();
		tweenClose.PlayForward();
	}
	
	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		Hide(false);
	}
	
	/// <summary>
	/// Player data is saved before the closing animation starts, so it is stored even though the
	/// object is destroyed about 0.2 s later.
	/// </summary>
	public void Hide(bool forcedToCloseBecauseUserTriedToCutWrongColoredFlower)
	{
		if (willBeDestroyed) return;
		
		willBeDestroyed = true;
		PlayerDataSerializer.Serialize();
		StartCoroutine(_Hide(forcedToCloseBecauseUserTriedToCutWrongColoredFlower));
	}
	
	/// <summary>
	/// Clears the staggered delays and sets a 0.2 s duration on all eight tweens so they shrink
	/// together. It then waits the same 0.2 s, so onClose and Destroy happen only after the tweens
	/// finish.
	/// </summary>
	IEnumerator _Hide(bool forcedToCloseBecauseUserTriedToCutWrongColoredFlower)
	{
		yield return null;
		yield return null;
		
		tweenPlot.delay = 0.0f;
		tweenBasket.delay = 0.0f;
		tweenTill.delay = 0.0f;
		tweenPlant.delay = 0.0f;
		tweenWater.delay = 0.0f;
		tweenCut.delay = 0.0f;
		tweenDalmatian.delay = 0.0f;
		tweenClose.delay = 0.0f;

		tweenPlot.duration = 0.2f;
		tweenBasket.duration = 0.2f;
		tweenTill.duration = 0.2f;
		tweenPlant.duration = 0.2f;
		tweenWater.duration = 0.2f;
		tweenCut.duration = 0.2f;
		tweenDalmatian.duration = 0.2f;
		tweenClose.duration = 0.2f;
		
		tweenPlot.PlayReverse();
		tweenBasket.PlayReverse();
		tweenTill.PlayReverse();
		tweenPlant.PlayReverse();
		tweenWater.PlayReverse();
		tweenCut.PlayReverse();
		tweenDalmatian.PlayReverse();
		tweenClose.PlayReverse();
		
		yield return new WaitForSeconds(0.2f);
		
		if (onClose != null)
		{
			onClose(this, forcedToCloseBecauseUserTriedToCutWrongColoredFlower);
		}
		
		// Destroying triggers OnDestroy, which removes the escape handler.
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Must run before any button or slot handler, because those read plot and expandedPlot. The
	/// shared pail, shears and helper are passed to the new ExpandedPlot so its slots act on the
	/// same tools that this overlay moves.
	/// </summary>
	public void SetPlot(GameObject expandedPlotPrefab, Plot _plot)
	{
		plot = _plot;
		GameObject expandedPlotGO = NGUITools.AddChild(expandedPlotParent.gameObject, expandedPlotPrefab);
		expandedPlot = expandedPlotGO.GetComponent<ExpandedPlot>();
		expandedPlot.SetPlot(plot);
		expandedPlot.SetTools(wateringPail, shears, dalmatian);
		expandedPlot.expandedPlotSlotRefreshed += ExpandedPlotSlotRefreshed;
		expandedPlot.expandedPlotSlotFlowerAdded += ExpandedPlotSlotFlowerAdded;
		expandedPlot.expandedPlotSlotCut += ExpandedPlotSlotCut;
		
		ConsolidatedBasket basket = PlayerDataSerializer.GetPlayerData().consolidatedBasket;
		expandedPlotBasket.SetBasket(basket);
		
		// With either unlock flag the helper is enabled for free; EnableDalmatian then hides the
		// buy button.
		if (PlayerDataSerializer.GetPlayerData().unlockAll || PlayerDataSerializer.GetPlayerData().unlockHelpers)
		{
			EnableDalmatian();
		}
		
		if (expandedPlotOverlayCreated != null) expandedPlotOverlayCreated(this);
		
		UpdateDalmatianButtonStatus();
		
		rototillerPriceLabel.text = GetRototillerCost().ToString();
		rototillerPriceLabel.Commit();
	}
	
	/// <summary>
	/// Falls back to 25 coins when the game variable is not set.
	/// </summary>
	int GetRototillerCost()
	{
		return GameVariablesManager.GetValueOrDefault<int>(GameVariableID.EPI_Rototiller_Cost, 25);
	}
	
	/// <summary>
	/// Falls back to 10 coins when the game variable is not set.
	/// </summary>
	int GetDalmatianPrice()
	{
		return GameVariablesManager.GetValueOrDefault<int>(GameVariableID.EPI_Watering_Helper_Cost, 10);
	}
	
	void EnableDalmatian()
	{
		dalmatian.Enable();
		UpdateDalmatianButtonStatus();
	}
	
	/// <summary>
	/// Sets every button inactive and turns the helper off. It then passes an offset for each of
	/// the plot, cut button, shears holder and basket to SendToFront, and hides the price tags so
	/// only the cutting steps remain.
	/// </summary>
	public void EnableCutTutorial(bool showFirstMessage, bool delay = true)
	{
		cutTutorial.Enable();
		
		plantButton.Inactive();
		waterButton.Inactive();
		tillButton.Inactive();
		cutButton.Inactive();
		dalmatian.Disable();
		dalmatianButton.SetActive(false);

		cutTutorial.SendToFront(expandedPlotParent.gameObject, -10);
		cutTutorial.SendToFront(cutButton.gameObject, -20);
		cutTutorial.SendToFront(shears.gameObject.transform.parent.gameObject, -40);
		cutTutorial.SendToFront(expandedPlotBasket.gameObject, -50);
		
		expandedPlot.HideAllPriceTags();
		
		// CancelInvoke comes before each Invoke so repeated calls do not stack pending calls.
		// Example: the call from WateringPailDoneResettingPosition passes (false, false), so t is
		// 0 and the drag-cutter hint shows at once.
		if (showFirstMessage)
		{
			cutButton.CancelInvoke("Idle");
			cutButton.Invoke("Idle", 1.5f);
			cutTutorial.CancelInvoke("ShowTapAndDragMessage");
			cutTutorial.Invoke("ShowTapAndDragMessage", 1.5f);
		}
		else
		{
			float t = delay ? 1.5f : 0.0f;
			
			cutButton.CancelInvoke("Idle");
			cutButton.Invoke("Idle", t);
			cutTutorial.CancelInvoke("ShowDragCutter");
			cutTutorial.Invoke("ShowDragCutter", t);
		}
	}
	
	/// <summary>
	/// The plant button is the only button not set inactive, so planting is the one action open at
	/// the start of this tutorial.
	/// </summary>
	public void EnablePlantWaterTutorial(bool showMessages)
	{
		plantWaterTutorial.Enable();
		
		waterButton.Inactive();
		cutButton.Inactive();
		tillButton.Inactive();
		dalmatian.Disable();
		dalmatianButton.SetActive(false);
		
		plantWaterTutorial.SendToFront(expandedPlotParent.gameObject, -10);
		plantWaterTutorial.SendToFront(plantButton.gameObject, -20);
		plantWaterTutorial.SendToFront(expandedPlotBasket.gameObject, -50);
		
		if (!showMessages)
		{
			plantWaterTutorial.DisableMessages();
			plantWaterTutorial.Invoke("ShowTapSeedling", 1.5f);
		}
		else
		{
			plantWaterTutorial.PrepareSeedlingMessage();
			plantWaterTutorial.Invoke("ShowSeedlingMessage", 1.5f);
		}
	}

	/// <summary>
	/// Ends the plant-and-water stage by setting both buttons inactive and passing them an offset
	/// of 50, instead of the negative ones used to bring them forward.
	/// </summary>
	public void DisablePlantWaterTutorial()
	{
		plantWaterTutorial.Disable();

		waterButton.Inactive();
		plantButton.Inactive();
		
		plantWaterTutorial.SendToFront(plantButton.gameObject, 50);
		plantWaterTutorial.SendToFront(waterButton.gameObject, 50);
	}
	
	/// <summary>
	/// Returns false while the blocker is up during a rototill. Otherwise it returns true at the
	/// first Bud slot, and false for a plot with no buds or no slots.
	/// </summary>
	public bool CanUseWateringPail()
	{
		if (blocker.activeSelf) return false;
		
		// only enable the watering pail if there is at least one bud in the garden
		for (int i = 0; i < plot.GetSlotCount(); i++)
		{
			Slot slot = plot.GetSlot(i);
			
			if (slot.state == Slot.State.Bud) return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Unlike the pail check, this ignores the blocker; it returns true at the first Bloom slot.
	/// </summary>
	public bool CanUseShears()
	{
		// only enable the shears if there is at least one bloom in the garden
		for (int i = 0; i < plot.GetSlotCount(); i++)
		{
			Slot slot = plot.GetSlot(i);

			if (slot.state == Slot.State.Bloom) return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// The buy button shows only after the tutorial is finished and while the helper is not active.
	/// It is rechecked on every slot refresh.
	/// </summary>
	void UpdateDalmatianButtonStatus()
	{
		if (dalmatian.IsEnabled() || !TutorialManager.IsTutorialFinished())
		{
			dalmatianButton.SetActive(false);
			return;
		}
		
		dalmatianButton.SetActive(true);
	}
	
	void ShowClearPlotPopup()
	{
		clearPlotPopup.SetActive(true);
	}
	
	void HideClearPlotPopup()
	{
		clearPlotPopup.SetActive(false);
	}
	
	#region Expanded Plot Delegate
	
	public void ExpandedPlotSlotRefreshed(ExpandedPlotSlot s)
	{
		UpdateDalmatianButtonStatus();
	}
	
	/// <summary>
	/// Acts only during the plant-and-water tutorial. Once the plot is full, it moves from the
	/// planting step to the watering step by swapping which button is idle and bringing the pail
	/// forward.
	/// </summary>
	public void ExpandedPlotSlotFlowerAdded(ExpandedPlotSlot s)
	{
		if (plantWaterTutorial.IsEnabled())
		{
			plantWaterTutorial.HideTapSeedling();
			plantWaterTutorial.PlantUsed();
			
			if (expandedPlot.IsFull())
			{
				plantButton.Inactive();
				waterButton.Idle();
				plantWaterTutorial.SendToFront(plantButton.gameObject, 50);
				plantWaterTutorial.SendToFront(waterButton.gameObject, -20);
				plantWaterTutorial.SendToFront(wateringPail.gameObject.transform.parent.gameObject, -30);
				plantWaterTutorial.ShowWaterMessage();
			}
		}
	}
	
	/// <summary>
	/// The basket gets the cut flower together with the slot's world position.
	/// </summary>
	public void ExpandedPlotSlotCut(ExpandedPlotSlot s)
	{
		expandedPlotBasket.AddFlower(s.GetSlot().flower, s.gameObject.transform.position);
	}
	
	#endregion
	
	#region Buttons
	
	public void CutPressedDown(ExpandedPlotButton button)
	{
	}
	
	/// <summary>
	/// Passes the live NGUI touch from the button to the pail by setting current, pressed and
	/// dragged. It then sends OnPress true to the pail and false to the button, so the same finger
	/// keeps dragging the pail.
	/// </summary>
	public void WaterDragged(ExpandedPlotButton button)
	{
		// Only allow the watering pail to be used if there are plants in the plot
		
		if (!CanUseWateringPail()) return;

		plantWaterTutorial.WaterUsed();
			
		UICamera.currentTouch.current = wateringPail.gameObject;
		UICamera.currentTouch.pressed = wateringPail.gameObject;
		UICamera.currentTouch.dragged = wateringPail.gameObject;
		
		wateringPail.Enable();
		wateringPail.SendMessage("OnPress", true);
		waterButton.SendMessage("OnPress", false);
		
		Vector3 buttonPosition = button.gameObject.transform.position;
		// Places the pail on the button in world space, then sets local z to 0 so it sits in its
		// parent's plane.
		wateringPail.gameObject.transform.position = buttonPosition;
		
		Vector3 localPosition = wateringPail.gameObject.transform.localPosition;
		localPosition.z = 0.0f;
		wateringPail.gameObject.transform.localPosition = localPosition;
		
		// The icon stays hidden while the pail is out; WateringPailDoneResettingPosition shows it
		// again.
		waterButton.HideIcon();
		
		if (plantWaterTutorial.IsEnabled())
		{
			plantWaterTutorial.HideTapAndDragWateringPail();
		}
	}
	
	/// <summary>
	/// Same touch handoff as WaterDragged, but for the shears; it is allowed only when at least one
	/// slot is in bloom.
	/// </summary>
	public void CutDragged(ExpandedPlotButton button)
	{
		// Only allow the shears to be used if there are flowers in the plot
		
		if (!CanUseShears()) return;

		cutTutorial.ShearsUsed();
			
		UICamera.currentTouch.current = shears.gameObject;
		UICamera.currentTouch.pressed = shears.gameObject;
		UICamera.currentTouch.dragged = shears.gameObject;
		
		shears.Enable();
		shears.SendMessage("OnPress", true);
		cutButton.SendMessage("OnPress", false);

		Vector3 buttonPosition = button.gameObject.transform.position;
		shears.gameObject.transform.position = buttonPosition;
		
		Vector3 localPosition = shears.gameObject.transform.localPosition;
		localPosition.z = 0.0f;
		shears.gameObject.transform.localPosition = localPosition;
		
		cutButton.HideIcon();
		
		if (cutTutorial.IsEnabled())
		{
			cutTutorial.HideDragCutter();
		}
	}
	
	/// <summary>
	/// Uses the first entry of GetEmptySlots and does nothing when the plot has no empty slot.
	/// </summary>
	public void PlantClicked(ExpandedPlotButton button)
	{
		// Always pick the first empty slot to place the flower into.
		
		System.Collections.Generic.List<Slot> emptySlots = plot.GetEmptySlots();
		if (emptySlots.Count > 0)
		{
			expandedPlot.SelectFlowerForSlot(emptySlots[0]);
		}
	}
	
	/// <summary>
	/// Sends the shears back to the cut button's local position; when they arrive, the shears'
	/// doneResettingPosition event calls ShearsDoneResettingPosition.
	/// </summary>
	public void ShearsReleased()
	{
		shears.GoBackToPosition(cutButton.gameObject.transform.localPosition);
	}
	
	public void ShearsDoneResettingPosition()
	{
		shears.Disable();
		cutButton.ShowIcon();
		
		// In the cut tutorial, once the last flower is cut, the close button is brought forward
		// and the tap-close hint appears.
		if (cutTutorial.IsEnabled() && expandedPlot.AreAllFlowersCut())
		{
			cutTutorial.SendToFront(closeButton, -10);
			cutTutorial.ShowTapClose();
		}
	}
	
	public void WateringPailReleased()
	{
		wateringPail.GoBackToPosition(waterButton.gameObject.transform.localPosition);
	}
	
	public void WateringPailDoneResettingPosition()
	{
		wateringPail.Disable();
		waterButton.ShowIcon();
		
		// When every flower has bloomed, the tutorial moves straight to the cut stage with no
		// delay.
		if (plantWaterTutorial.IsEnabled() && expandedPlot.AreAllFlowersBloom())
		{
			DisablePlantWaterTutorial();
			EnableCutTutorial(false, false);
		}
	}
	
	public void TillClicked(ExpandedPlotButton button)
	{
		NGUITools.PlaySound((AudioClip)Resources.Load("Sounds/Effects/BGM_PlayButton", typeof(AudioClip)));
		ShowClearPlotPopup();
	}
	
	/// <summary>
	/// The blocker makes CanUseWateringPail return false, so the helper cannot be bought during a
	/// rototill.
	/// </summary>
	public void BuyDalmatianClicked()
	{
		// Only allow Dalmatian to be bought if there are bud slots
		if (!CanUseWateringPail()) return;
		
		// Only buy Dalmatian if player has enough coins
		int price = GetDalmatianPrice();
		
		if (CoinManager.GetTotal() < price)
		{
			InsufficientCoinsPopup.Show("CantAffordHelperEPI");
			return;
		}

		// After spending, the price is added to both running totals. Example: a price of 10 with
		// spent_curr at 40 stores 50.
		CoinManager.Spend(price);
		
		int coins = ValPlayerPrefs.GetInt("spent_curr", 0);
		ValPlayerPrefs.SetInt("spent_curr", coins + price);
			
		int levelCoins = ValPlayerPrefs.GetInt("level_spent_curr", 0);
		ValPlayerPrefs.SetInt("level_spent_curr", levelCoins + price);
		
		EnableDalmatian();
	}
	
	/// <summary>
	/// Same coin check and spend totals as the helper, using the rototiller cost. Example: with the
	/// default 25 and 20 coins, the popup shows and nothing changes.
	/// </summary>
	public void ClearPlotClicked()
	{
		// Only buy Rototiller if player has enough coins
		int price = GetRototillerCost();
		
		if (CoinManager.GetTotal() < price)
		{
			InsufficientCoinsPopup.Show("CantAffordRototiller");
			return;
		}

		CoinManager.Spend(price);
		
		int coins = ValPlayerPrefs.GetInt("spent_curr", 0);
		ValPlayerPrefs.SetInt("spent_curr", coins + price);
			
		int levelCoins = ValPlayerPrefs.GetInt("level_spent_curr", 0);
		ValPlayerPrefs.SetInt("level_spent_curr", levelCoins + price);
		
		HideClearPlotPopup();
		
		plantButton.Inactive();
		waterButton.Inactive();
		cutButton.Inactive();
		
		// make the helper grayscale
		tk2dBaseSprite[] sprites = dalmatianButton.GetComponentsInChildren<tk2dBaseSprite>(true);
		// Every tk2d sprite under the helper button, inactive ones included, gets the Grayscale
		// shader.
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i].renderer.material.shader = Shader.Find("Grayscale");
		}
	
		// reactivate the till
		tillButton.Active();
	
		// And finally block out a bunch of buttons while the effect runs
		blocker.SetActive(true);
		
		// Show the rototiller movements
		NGUITools.AddChild(rototillerParticleParent.gameObject, Resources.Load("Particles/ExpandedPlotInterface/EPI_Rototill_Movement") as GameObject);
		
		// Clear the plot of flowers
		plot.Clear();
		
		expandedPlot.Invoke("Clear", 1.4f);
		
		Invoke("Hide", 2.25f);
	}
	
	public void ClearPlotPopupCloseClicked()
	{
		HideClearPlotPopup();
	}
	
	public void CloseClicked()
	{
		Hide(false);
	}
	
	#endregion
	
	#region Escape Key Handler
	
	/// <summary>
	/// While the tutorial is unfinished, the key is swallowed without closing anything. Otherwise
	/// it closes an open clear-plot popup first, and the overlay only if no popup is open. It
	/// returns true in every branch.
	/// </summary>
	public bool EscapeKeyPressed()
	{
		if (!TutorialManager.IsTutorialFinished())
		{
			return true;
		}
		
		if (clearPlotPopup.activeSelf)
		{
			HideClearPlotPopup();
		}
		else
		{
			Hide();
		}
		
		return true;
	}
	
	#endregion
}

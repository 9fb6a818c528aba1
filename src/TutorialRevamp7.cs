using UnityEngine;

/// <summary>
/// The Planter's part of the tutorial, at BuyNewFlower sub-step 1 (the flower chosen in the Garden):
/// a tap hint on each step's tool, on the seedling and then on the soil in the seedling step, and
/// on Next once a step is done. When the bloom popup shows, the tutorial is finished and saved.
/// </summary>
public class TutorialRevamp7 : MonoBehaviour {
	private bool isEnabled;

	public PlanterController planterController;
	public PlanterDragSeedling dragSeedling;
	public BloomPopup bloomPopup;

	/// <summary>
	/// One hint per step, in the controller's step order; none for the seedling step, whose own
	/// hints follow its delegates.
	/// </summary>
	public Tap[] stepTaps;
	public Tap seedlingTap;
	public Tap hoeTap;
	public Tap nextTap;

	private PlanterStep currentStep;

	public void Init () {
		if (TutorialManager.GetCurrentTutorial() != TutorialManager.Tutorial.BuyNewFlower || TutorialManager.GetCurrentTutorialSubStep() != 1) {
			return;
		}
		isEnabled = true;

		planterController.stepStarted += StepStarted;
		planterController.stepCompleted += StepCompleted;
		dragSeedling.seedlingStarted += delegate { Show(seedlingTap); };
		dragSeedling.seedlingCompleted += delegate { seedlingTap.gameObject.SetActive(false); };
		dragSeedling.hoeStarted += delegate { Show(hoeTap); };
		dragSeedling.hoeCompleted += delegate { hoeTap.gameObject.SetActive(false); };
		bloomPopup.onShow += BloomShown;
	}

	public void PostStart () {
		if (!isEnabled) {
			return;
		}
		gameObject.SetActive(true);
	}

	void Update () {
		if (currentStep != null && currentStep.IsDone() && !nextTap.gameObject.activeSelf) {
			Show(nextTap);
		}
	}

	private void StepStarted (PlanterStep step) {
		currentStep = step;
		Show(stepTaps[System.Array.IndexOf(planterController.steps, step)]);
	}

	private void StepCompleted (PlanterStep step) {
		currentStep = null;
		foreach (Tap tap in GetComponentsInChildren<Tap>()) {
			tap.gameObject.SetActive(false);
		}
	}

	private void Show (Tap tap) {
		if (tap != null) {
			tap.gameObject.SetActive(true);
			tap.Animate(0.5f, 0.1f, 0.6f);
		}
	}

	private void BloomShown () {
		PlayerData playerData = PlayerDataSerializer.GetPlayerData();
		playerData.tutorialFinished = true;
		PlayerDataSerializer.Serialize();
	}
}

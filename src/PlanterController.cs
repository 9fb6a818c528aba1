/*
 * Runs the planting sequence for one flower through the ordered steps array. Start takes the plot
 * and flower handed over by SceneDataManager, places the flower icon and shows the first step.
 * Update then polls the current step each frame to play the completion emitter and refresh the
 * progress bar, helper-animal button and skip or next buttons, pausing those refreshes while daisy
 * animates. NextStep advances through the steps, firing stepCompleted and stepStarted. After the
 * last step it marks the plot as blooming, saves player data and shows the bloom popup.
 */
using UnityEngine;

public class PlanterController : MonoBehaviour, EscapeKeyHandler
{
    public delegate void StepStarted(PlanterStep step);
    public StepStarted stepStarted;

    public delegate void StepCompleted(PlanterStep step);
    public StepCompleted stepCompleted;

    public Transform flowerParent;
    public PlanterStep[] steps;

    /// <summary>
    /// Stays -1 until Start calls NextStep, which then raises it one step at a time up to
    /// steps.Length - 1.
    /// </summary>
    private int currentStep = -1;
    private Plot plot;
    private Flower flower;

    public tk2dUIProgressBar progressBar;
    public ParticleSystem progressBarEmitter;
    /// <summary>
    /// Makes the completion emitter play once per step, and ShowNextStep resets it.
    /// </summary>
    private bool progressBarEmitterPlayed = false;

    public tk2dTextMesh helperAnimalNameLabel;
    public tk2dTextMesh skipPriceLabel;
    public tk2dTextMesh helperAnimalPriceLabel;
    /// <summary>
    /// Set once the helper is enabled for the current step, so Update doesn't enable it again every
    /// frame; ShowNextStep resets it.
    /// </summary>
    private bool helperAnimalEnabled;
    public GameObject unlockAllHelperAnimalsButton;
    public UIButtonTk2d helperAnimalButton;
    public GameObject skipButton;
    public GameObject nextButton;

    public Daisy daisy;

    public BloomPopup bloomPopup;
    public TutorialRevamp7 tutorialRevamp7;

    void Awake()
    {
        // initialize StoreManager if it hasn't been yet
        StoreManager.Init();

        // Removed in OnDestroy, so the static store event no longer calls into a destroyed
        // controller.
        StoreManager.purchaseComplete += PurchaseComplete;

        EscapeKeyListener.Add(this);
    }

    void Start()
    {
        tutorialRevamp7.Init();

        plot = ((Plot)SceneDataManager.Get("PlotToUpdate"));
        flower = ((Flower)SceneDataManager.Get("SelectedFlower"));
        // Deleted after reading, so the handed-over values don't reach later reads.
        SceneDataManager.Delete("PlotToUpdate");
        SceneDataManager.Delete("SelectedFlower");

        // Start off planter helper audio for 2nd play and onwards
        int numPlanterPlays = ValPlayerPrefs.GetInt("PLANTER_COUNT");
        // The second play turns helper audio on for every step. From the third play on, each step
        // gets it with a 15% chance, and earlier plays keep the steps' own setting.
        if (numPlanterPlays == 2)
        {
            for (int i = 0; i < steps.Length; i++)
            {
                steps[i].shouldPlayPurchaseHelperAudio = true;
            }
        }
        else if (numPlanterPlays >= 3)
        {
            for (int i = 0; i < steps.Length; i++)
            {
                steps[i].shouldPlayPurchaseHelperAudio = Random.Range(0f, 1f) <= 0.15f;
            }
        }

        if (flower == null)
        {
            // With no flower handed over, the ninth entry of all flowers is used, so that list
            // needs at least nine entries.
            flower = FlowerDataManager.GetAllFlowers()[8];
        }
        GameObject flowerIcon = flower.CreateIcon();
        flowerIcon.transform.parent = flowerParent;
        flowerIcon.transform.localPosition = Vector3.zero;
		flowerIcon.transform.localScale = Vector3.one;

        // Starting from -1, this shows step 0 at once, without the daisy animation.
        NextStep();
        
        tutorialRevamp7.PostStart();

        MusicManager.PlayMusic("Sounds/Music/MainMusic_GardenRev1");
        GetComponent<FadeWait>().done = true;
    }

    void OnDestroy()
    {
        StoreManager.purchaseComplete -= PurchaseComplete;

        EscapeKeyListener.Remove(this);
    }

    void Update()
    {
        if (currentStep == -1)
        {
            return;
        }
        PlanterStep step = steps[currentStep];

        // Fires only on the first frame that the step reports done.
        if (step.IsDone() && !progressBarEmitterPlayed)
        {
            progressBarEmitter.Play();
            progressBarEmitterPlayed = true;

            step.HideSpeechBubble();
        }

        // When helpers are owned, the purchase buttons are hidden and the helper is enabled once
        // per step wherever the step allows it.
        if (HasHelperAnimalIAP())
        {
            unlockAllHelperAnimalsButton.SetActive(false);
            helperAnimalButton.gameObject.SetActive(false);

            if (!helperAnimalEnabled && step.IsHelperAnimalPurchasable())
            {
                step.EnableHelperAnimal();
                helperAnimalEnabled = true;
            }
        }

        // During daisy's transition the UI keeps the old step's state; the finishedScalingUp
        // handler refreshes it once the new step shows.
        if (!daisy.IsAnimating())
        {
            UpdateProgress();
            UpdateHelperAnimalButton();
            UpdateNavigationButtons();
        }
    }

    private void UpdateProgress()
    {
        if (currentStep >= steps.Length)
        {
            return;
        }
        PlanterStep step = steps[currentStep];

        float progress = step.GetProgress();
        progressBar.Value = progress;   
    }

    private void UpdateNavigationButtons()
    {
        if (currentStep >= steps.Length)
        {
            return;
        }
        PlanterStep step = steps[currentStep];

        // Skip shows while the step is unfinished and Next once it is done, and both hide while
        // the bloom popup is up.
        skipButton.SetActive(!step.IsDone() && !bloomPopup.IsEnabled());
        nextButton.SetActive(step.IsDone() && !bloomPopup.IsEnabled());
    }

    private void UpdateHelperAnimalButton()
    {
        if (currentStep >= steps.Length)
        {
            return;
        }
        PlanterStep step = steps[currentStep];
        
        // The button is hidden by zero scale rather than by deactivation, and isEnabled is only
        // written when it changes.
        if (step.IsHelperAnimalPurchasable())
        {
            helperAnimalButton.gameObject.transform.localScale = Vector3.one;
            if (!helperAnimalButton.isEnabled)
            {
                helperAnimalButton.isEnabled = true;
            }
        }
        else
        {
            helperAnimalButton.gameObject.transform.localScale = Vector3.zero;
            if (helperAnimalButton.isEnabled)
            {
                helperAnimalButton.isEnabled = false;
            }
        }
    }

    private void NextStep()
    {
        if (currentStep < steps.Length - 1)
        {
            // On the first call there is no previous step to complete.
            if (currentStep >= 0 && stepCompleted != null)
            {
                stepCompleted(steps[currentStep]);
            }
            currentStep++;
            if (stepStarted != null)
            {
                stepStarted(steps[currentStep]);
            }
            if (currentStep != 0)
            {
                daisy.Animate();
                // Clearing before subscribing leaves only this step's handler, so a transition
                // shows one step rather than one per earlier call.
                daisy.finishedScalingUp = null;
                daisy.finishedScalingUp += delegate()
                {
                    ShowNextStep();
                    UpdateProgress();
                    UpdateHelperAnimalButton();
                };
            }
            else
            {
                ShowNextStep();
            }
        }
        else
        {
            if (stepCompleted != null)
            {
                stepCompleted(steps[currentStep]);
            }

            // Update the plot and save the data
            if (plot != null)
            {
                // Slot 0 takes the flower in Bloom state. Without a plot, the data is still saved
                // and the popup still shown.
                plot.flower = flower.key;
                plot.GetSlot(0).flower = plot.flower;
                plot.GetSlot(0).state = Slot.State.Bloom;
            }
            PlayerDataSerializer.Serialize();

            // Show the bloom popup
            bloomPopup.SetFlower(flower);
            bloomPopup.Show();
        }
    }

    private void ShowNextStep()
    {
        for (int i = 0; i < steps.Length; i++)
        {
            PlanterStep step = steps[i];

            if (i == currentStep)
            {
                // Reset so that Update can auto-enable the helper for the new step.
                helperAnimalEnabled = false;

                skipPriceLabel.text = step.GetSkipPrice() + "";
                skipPriceLabel.Commit();

                // Brings back the button that HelperAnimalClicked hid; Update hides it again if
                // helpers are owned.
                helperAnimalButton.gameObject.SetActive(true);
                helperAnimalNameLabel.text = step.helperAnimalName;
                helperAnimalNameLabel.Commit();
                helperAnimalPriceLabel.text = step.GetHelperAnimalPrice() + "";
                helperAnimalPriceLabel.Commit();

                step.flower = flower;
                step.gameObject.SetActive(true);
                step.ShowHelperIcon();
                step.Setup();

                progressBarEmitterPlayed = false;

                UpdateNavigationButtons();
            }
            else
            {
                step.gameObject.SetActive(false);
                step.HideHelperIcon();
            }
        }
    }

    /// <summary>
    /// True when player data has unlockAll or unlockHelpers set.
    /// </summary>
    public bool HasHelperAnimalIAP()
    {
        bool testLocalHelperAnimalFlag = true;

        return PlayerDataSerializer.GetPlayerData().unlockAll || PlayerDataSerializer.GetPlayerData().unlockHelpers == testLocalHelperAnimalFlag;
    }

    public void EnableNextButtonCollider()
    {
        nextButton.collider.enabled = true;
    }

    public void DisableNextButtonCollider()
    {
        nextButton.collider.enabled = false;
    }

    public void NextClicked()
    {
        NextStep();
        // Next stays unclickable for 0.3 s so a quick second tap can't advance again. CancelInvoke
        // makes repeated clicks restart the timer instead of stacking re-enables.
        DisableNextButtonCollider();
        CancelInvoke("EnableNextButtonCollider");
        Invoke("EnableNextButtonCollider", 0.3f);
    }

    public void SkipClicked()
    {
        if (currentStep < steps.Length)
        {
            int price = steps[currentStep].GetSkipPrice();
            // Example: 8 coins against a price of 10 shows the popup and spends nothing.
            if (CoinManager.GetTotal() < price)
            {
                InsufficientCoinsPopup.Show("CantAffordSkip");
            }
            else
            {
                CoinManager.Spend(price);
                // The price is added to both stored spend totals before the step is skipped and
                // the sequence advances.
                int coinSpent = ValPlayerPrefs.GetInt("spent_curr", 0);
                ValPlayerPrefs.SetInt("spent_curr", coinSpent + price);
                int levelCoinSpent = ValPlayerPrefs.GetInt("level_spent_curr", 0);
                ValPlayerPrefs.SetInt("level_spent_curr", levelCoinSpent + price);
                steps[currentStep].Skip();
                NextStep();
            }
        }
    }

    public void HelperAnimalClicked()
    {
        if (currentStep < steps.Length)
        {
            // Payment works the same as for skipping, but the step stays current with its helper
            // enabled and the button hidden.
            int price = steps[currentStep].GetHelperAnimalPrice();
            if (CoinManager.GetTotal() < price)
            {
                InsufficientCoinsPopup.Show("CantAffordHelperAnimal");
            }
            else
            {
                CoinManager.Spend(price);
                int coinSpent = ValPlayerPrefs.GetInt("spent_curr", 0);
                ValPlayerPrefs.SetInt("spent_curr", coinSpent + price);
                int levelCoinSpent = ValPlayerPrefs.GetInt("level_spent_curr", 0);
                ValPlayerPrefs.SetInt("level_spent_curr", levelCoinSpent + price);
                steps[currentStep].EnableHelperAnimal();
                helperAnimalEnabled = true;
                helperAnimalButton.gameObject.SetActive(false);
            }
        }
    }

    public void GetAllAnimalsClicked()
    {
        StoreManager.ShowMerchandising("UnlockHelpers");
    }

	public void GardenClicked()
    {
        MusicManager.PlaySound((AudioClip)Resources.Load("Sounds/Effects/BGM_PlayButton", typeof(AudioClip)), 1.0f);
        FadeOverlay.FadeToScene ("Garden");
	}

    private void PurchaseComplete()
    {
        // A store purchase that grants helpers enables the helper on the current step at once.
        if (HasHelperAnimalIAP() && currentStep < steps.Length)
        {
            steps[currentStep].EnableHelperAnimal();
        }
    }

    public bool EscapeKeyPressed()
    {
        if (!TutorialManager.IsTutorialFinished())
        {
            // Ignore back button presses when in tutorial
            return true;
        }
        // After the tutorial, escape plays the button sound and leaves for the Garden scene.
        GardenClicked();
        return true;
    }
}

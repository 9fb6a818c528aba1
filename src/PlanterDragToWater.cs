/*
 * Times a watering step in which progress is the seconds of watering counted so far, divided by a
 * configured duration. Update counts time only while the pail is in use and overlaps the seedling,
 * or, after the dalmatian helper is bought, while the dalmatian is in use. It marks the step done
 * when the ratio reaches 1. Buying the helper swaps the tools and makes time count faster.
 */
using UnityEngine;

public class PlanterDragToWater : PlanterStep
{
    public Seedling seedling;
    public WateringPail wateringPail;
    public Dalmatian dalmatian;

    private float duration;
    private float durationWithHelper;
    private float incrementMultiplier;
    private float timeElapsed;

	void Awake()
	{
        duration = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_Watering_Seconds       , 5.0f);
        durationWithHelper = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_Watering_Helper_Seconds, 2.5f);
        incrementMultiplier = 1.0f;
	}

    void Update()
    {
        // The pail has several colliders; the break counts a frame only once, however many of them
        // touch the seedling.
        if (wateringPail.IsEnabled() == true)
        {
            BoxCollider[] colliders = wateringPail.GetBoundsColliders();

            for (int index = 0; index < colliders.Length; ++index)
            {
                if (wateringPail.IsBeingUsed() == true)
                {
                    if (colliders[index].bounds.Intersects(seedling.GetBounds()) == true)
                    {
                        timeElapsed += Time.deltaTime * incrementMultiplier;
                        break;
                    }
                }
            }
        }
        else if (dalmatian.IsEnabled() == true && dalmatian.IsBeingUsed() == true)
        {
            timeElapsed += Time.deltaTime * incrementMultiplier;
        }

        // Clamp01 keeps progress in 0..1; with the default 5 seconds, 2.5 seconds of watering
        // gives 0.5.
        progress = Mathf.Clamp01(timeElapsed / duration);

        if (progress >= 1.0f)
        {
            isDone = true;
        }
    }

    void OnPress(bool press)
    {
        if (dalmatian.IsEnabled() == true)
        {
            // The dalmatian animates while the press is held and stops on release.
            if (press == true) { dalmatian.Animate(); }
            else               { dalmatian.StopAnimating(); }
        }
    }

    void _EnableHelperAnimal()
    {
        if (gameObject.GetComponent<AudioSource>() != null) { gameObject.GetComponent<AudioSource>().Stop(); }

        wateringPail.Disable();
        dalmatian.Enable();
        
        // The defaults give 5 / 2.5 = 2, so time counts double and a full run takes 2.5 seconds of
        // helper use. Time already counted with the pail is kept.
        incrementMultiplier = duration / durationWithHelper;

        hintLabel.text = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_Watering_Helper_Hint, "Hint");
        hintLabel.Commit();

    }

    ////////////

    public override void Setup()
    {
        wateringPail.Enable();
        dalmatian.Disable();

        hintLabel.text = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_Watering_Hint, "Hint");
        hintLabel.Commit();

        if (TutorialManager.IsTutorialFinished() && shouldPlayPurchaseHelperAudio && PlayerDataSerializer.GetPlayerData().unlockAll == false && PlayerDataSerializer.GetPlayerData().unlockHelpers == false)
        {
        }
    }

    public override void Skip()
    {
        //do nothing
    }

    public override void EnableHelperAnimal()
    {
        _EnableHelperAnimal();
    }

    public override bool IsHelperAnimalPurchasable()
    {
        return true;
    }

    public override float GetProgress()
    {
        if (isDone == true) { return 1.0f; }
        else                { return progress; }
    }

    public override bool IsDone()
    {
        return isDone;
    }

    public override int GetSkipPrice()
    {
        return GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_Watering_Skip_Cost, 10);
    }

    public override int GetHelperAnimalPrice()
    {
        return GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_Watering_Helper_Cost, 10);
    }
}

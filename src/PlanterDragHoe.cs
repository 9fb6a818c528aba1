/*
 * A soil-mixing step whose progress grows only in frames where the hoe, or the pig once the helper
 * is enabled, is being dragged; the background sprite fades in as progress grows. Accumulated drag
 * time is divided by a configured duration. Enabling the helper scales the accumulation so that a
 * full bar takes the shorter helper duration. Setup attaches a copy of the fertilizer objects from
 * pourFertilizer and resets the sprite, tools and hint.
 */
using UnityEngine;

public class PlanterDragHoe : PlanterStep
{
    // PUBLIC
    public PlanterPourFertilizer pourFertilizer;
    public tk2dBaseSprite backgroundSprite;
    public Hoe hoe;
    public Pig pig;

    private Color[] colors;
    private float duration;
    private float durationWithHelper;
    private float incrementMultiplier;
    private float timeElapsed;
    /// <summary>
    /// Counts frames since the last drag. The emitter stops after 10 in a row, so short pauses keep
    /// particles running.
    /// </summary>
    private int ticksSinceLastDragged;

    void Awake()
    {
        // The defaults are 5 s of dragging, or 2.5 s with the helper.
        duration = GameVariablesManager.GetValueOrDefault<float>(GameVariableID.Planter_MixSoil_Seconds, 5);
        durationWithHelper = GameVariablesManager.GetValueOrDefault<float>(GameVariableID.Planter_MixSoil_Helper_Seconds, 2.5f);

        incrementMultiplier = 1;
    }

    void Update()
    {
        // Only one tool is enabled at a time: the hoe, until the helper replaces it with the pig.
        if (hoe.IsEnabled())
        {
            if (hoe.WasDragged())
            {
                timeElapsed += Time.deltaTime * incrementMultiplier;
                ticksSinceLastDragged = 0;

                hoe.PlayEmitter();
            }
            else
            {
                ticksSinceLastDragged++;

                if (ticksSinceLastDragged >= 10)
                {
                    hoe.StopEmitter();
                }
            }
        }
        else if (pig.IsEnabled())
        {
            if (pig.WasDragged())
            {
                timeElapsed += Time.deltaTime * incrementMultiplier;
                ticksSinceLastDragged = 0;

                pig.PlayEmitter();
            }
            else
            {
                ticksSinceLastDragged++;

                if (ticksSinceLastDragged >= 10)
                {
                    pig.StopEmitter();
                }
            }
        }

        // Example: 2 s of dragging against 5 s gives 0.4, and the background alpha follows that
        // value.
        progress = Mathf.Clamp01(timeElapsed / duration);

        if (progress >= 1)
        {
            isDone = true;
        }
        
        SetAlpha(progress);
    }

	private void SetAlpha(float alpha)
	{
        backgroundSprite.color = new Color(1, 1, 1, alpha);
	}

    private void _EnableHelperAnimal()
    {
        // Stops this object's audio before the pig takes over.
        if (gameObject.GetComponent<AudioSource>() != null)
        {
            gameObject.GetComponent<AudioSource>().Stop();
        }

        hoe.Disable();
        pig.Enable();
        // With the defaults the multiplier is 5 / 2.5 = 2, so each dragged second counts twice and
        // 2.5 s of dragging fills the bar.
        incrementMultiplier = duration / durationWithHelper;
        
        hintLabel.text = GameVariablesManager.GetValueOrDefault<string>(GameVariableID.Planter_MixSoil_Helper_Hint, "Hint");
		hintLabel.Commit();
    }

    public override void Setup()
    {
        GameObject fertilizerIcon = pourFertilizer.GetCopyOfFertilizerGameObjects();
        fertilizerIcon.transform.parent = gameObject.transform;
        fertilizerIcon.transform.localPosition = new Vector3(0, 0, -5);
		SetAlpha(0);
        hoe.Enable();
        pig.Disable();

        hintLabel.text = GameVariablesManager.GetValueOrDefault<string>(GameVariableID.Planter_MixSoil_Hint, "Hint");
		hintLabel.Commit();

        if (TutorialManager.IsTutorialFinished() && shouldPlayPurchaseHelperAudio && (!PlayerDataSerializer.GetPlayerData().unlockAll && !PlayerDataSerializer.GetPlayerData().unlockHelpers))
        {
        }
    }

    public override void Skip()
    {

    }

    public override void EnableHelperAnimal()
    {
        _EnableHelperAnimal();
    }

    /// <summary>
    /// The helper can be bought at any point in this step.
    /// </summary>
    public override bool IsHelperAnimalPurchasable()
    {
        return true;
    }

    public override float GetProgress()
    {
        if (isDone)
        {
            return 1;
        }
        return progress;
    }

    public override bool IsDone()
    {
        return isDone;
    }

    public override int GetSkipPrice()
    {
        return GameVariablesManager.GetValueOrDefault<int>(GameVariableID.Planter_MixSoil_Skip_Cost, 10);
    }

    public override int GetHelperAnimalPrice()
    {
        return GameVariablesManager.GetValueOrDefault<int>(GameVariableID.Planter_MixSoil_Helper_Cost, 10);
    }
}

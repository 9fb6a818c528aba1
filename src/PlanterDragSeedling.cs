/*
 * Runs a two-stage planting step. The player first drags a seedling into a hole, which adds a
 * fixed 0.2 to progress. The player then moves dirt piles from a heap to the ring beside the hole,
 * with the hoe or, once bought, the duck helper. Awake reads the pile counts and hooks the
 * seedling's drag and drop callbacks, and Setup spawns the piles and hooks the hoe's attach and
 * detach events. Input and those events then add to the shared progress field, and Update disables
 * the hoe, fires hoeCompleted once and marks the step done when progress reaches 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlanterDragSeedling : PlanterStep
{
    /// <summary>
    /// Share of progress granted for planting the seedling; RemoveDirt also uses it as the duration
    /// in seconds of the duck's dirt tween.
    /// </summary>
    private const float seedlingPercentage = 0.2f;

    public delegate void SeedlingStarted();
	public delegate void SeedlingCompleted();
	public delegate void HoeStarted();
	public delegate void HoeCompleted();
	public SeedlingStarted seedlingStarted;
	public SeedlingCompleted seedlingCompleted;
	public HoeStarted hoeStarted;
	public HoeCompleted hoeCompleted;

    public Seedling seedling;
    public Transform hole;
    public BoxCollider holeCollider;
    public BoxCollider swipeCollider;

    public Transform dirtParent;
    public GameObject[] dirtPrefabs;

    public Transform dirtAroundHoleParent;
    public Hoe2 hoe;
    public Duck duck;

    /// <summary>
    /// Set the first time the seedling overlaps the hole; keeps the planting from being counted
    /// twice and gates the helper purchase.
    /// </summary>
    private bool seedlingInPlace = false;
    private int dirtPiles;
    private int dirtPilesWithHelper;
    private float increment;
    private float incrementMultiplier;
    private float startTime;

	void Awake()
	{
        seedling.onDrop += CheckSeedlingCollisionWithHole;
        seedling.onDrag += CheckSeedlingCollisionWithHole;

        dirtPiles        = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_DragSeedling_Piles       , 6);
        dirtPilesWithHelper = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_DragSeedling_Helper_Piles, 3);
        // Piles share the 0.8 of progress left after the seedling's 0.2. With the default 6 piles
        // each is worth 0.8 / 6 ≈ 0.133, so 0.2 + 6 × 0.133 reaches 1.
        increment       = 1.0f / dirtPiles * 0.8f;
        incrementMultiplier = 1.0f;
	}

	void Update()
	{
		// isDone is set only after this check, so hoeCompleted fires on the first frame progress
		// reaches 1 and never again.
		if (progress >= 1.0f)
		{
            if (hoe.IsEnabled() == true) { hoe.Disable(); }

            if (isDone == false)
			{
				if (hoeCompleted != null)
				{
					hoeCompleted ();
				}
			}
						
			isDone = true;
		}
	}

	void OnPress(bool press)
	{
		// A press only animates the tools while piles remain; with an empty heap it does nothing.
		if (hoe.IsEnabled() && press && dirtParent.childCount > 0) { hoe.Animate(); }

        if (duck.IsEnabled() && press && dirtParent.childCount > 0)
        {
            // startTime records when a duck animation actually starts; RemoveDirt uses it to hold
            // the pile back until that animation has run for 0.8 seconds.
            if (duck.Animate()) { startTime = Time.realtimeSinceStartup; }
            // The duck takes a random remaining pile and throws it along +x.
            RemoveDirt(dirtParent.GetChild(UnityEngine.Random.Range(0, dirtParent.childCount)).gameObject.GetComponent<Dirt>(), new Vector3(1.0f, 0.0f));
        }
	}

    void CheckSeedlingCollisionWithHole()
    {
        // Hooked to both drag and drop, so the seedling plants as soon as its bounds touch the
        // hole; the flag turns later calls into no-ops. Planting fires seedlingCompleted and then
        // hoeStarted, after seedlingStarted was fired in Setup.
        if (seedling.GetBounds().Intersects(holeCollider.bounds) && seedlingInPlace == false)
        {
            seedlingInPlace = true;
            progress += seedlingPercentage;

			seedling.HideSeed();

            seedling.Disable();

            swipeCollider.enabled = true;

			// Reparenting makes the seedling follow the hole; the local z of -5 sets its depth
			// relative to the hole.
			seedling.gameObject.transform.parent = hole;
			seedling.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -5.0f);

            hintLabel.text = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_DragSeedling_Hint_2, "Hint");

            hoe.Enable();

            if (seedlingCompleted != null) { seedlingCompleted(); }
            if (hoeStarted != null) { hoeStarted(); }

            if (TutorialManager.IsTutorialFinished() && shouldPlayPurchaseHelperAudio && PlayerDataSerializer.GetPlayerData().unlockAll == false && PlayerDataSerializer.GetPlayerData().unlockHelpers == false)
            {
            }
        }
    }

    /// <summary>
    /// Moves a pile from the heap onto the ring around the hole, flattens its z to 0, blocks
    /// further pick-up and tweens it 180 units along direction. Progress grows by the per-pile
    /// increment scaled by the helper multiplier.
    /// </summary>
    void RemoveDirt(Dirt dirt, Vector3 direction)
    {
        dirt.gameObject.transform.parent = dirtAroundHoleParent;

        Vector3 from = dirt.gameObject.transform.localPosition;

        from.z = 0.0f;

        dirt.gameObject.transform.localPosition = from;
        dirt.DisablePickUp();

        Vector3 to = from + direction * 180.0f;
        TweenPosition tween = TweenPosition.Begin(dirt.gameObject, seedlingPercentage, to);
        // Waits out what remains of 0.8 seconds since startTime. A removal 0.3 seconds after the
        // duck animation began starts after 0.5 seconds, and one at 0.8 seconds or later starts at
        // once.
        tween.delay = Mathf.Clamp(0.8f - (Time.realtimeSinceStartup - startTime), 0.0f, 0.8f);
        tween.from = from;
        tween.method = UITweener.Method.EaseOut;

        progress += increment * incrementMultiplier;
    }

    void CreateDirt()
    {
        GameObject dirt = NGUITools.AddChild(dirtParent.gameObject, dirtPrefabs[UnityEngine.Random.Range(0, dirtPrefabs.Length)]);

        float y_min = -15.0f;
        float y_max = 15.0f;

        float x = Mathf.Round(UnityEngine.Random.Range(-260.0f, -140.0f));
        float y = Mathf.Round(UnityEngine.Random.Range(y_min, y_max));
        // z follows y linearly through t = (y + 15) / 30, so y = -15 gives z = -25, y = 0 gives 0
        // and y = 15 gives 25.
        float z = Mathf.Lerp(-25.0f, 25.0f, (y + (y_max - y_min) * 0.5f) / (y_max - y_min));;

        dirt.transform.localPosition = new Vector3(x, y, z);
    }

	/// <summary>
	/// Destroys a random pile rather than the one touched, since only the count of piles matters;
	/// progress is credited on detach, not here.
	/// </summary>
	void DirtAttachedToHoe() // Hoe attached dirt from dirt parent
	{
        Destroy(dirtParent.GetChild(UnityEngine.Random.Range(0, dirtParent.childCount)).gameObject);
	}

	void DirtDettachedFromHoe(GameObject dirt)
	{
        // Clones the hoe's carried dirt under the ring around the hole, activates it and scatters
        // it within x -20..30 and y -15..15, with z mapped from y between -5 and 5, then credits
        // one pile.
        GameObject dirtAroundHole = NGUITools.AddChild(dirtAroundHoleParent.gameObject, dirt);
        dirtAroundHole.SetActive(true);

        float y_min = -15.0f;
        float y_max = 15.0f;

        float x = Mathf.Round(UnityEngine.Random.Range(-20.0f, 30.0f));
        float y = Mathf.Round(UnityEngine.Random.Range(y_min, y_max));
        float z = Mathf.Lerp(-5.0f, 5.0f, (y + (y_max - y_min) * 0.5f) / (y_max - y_min));

        dirtAroundHole.transform.localPosition = new Vector3(x, y, z);

        progress += increment * incrementMultiplier;
	}

    void _EnableHelperAnimal()
    {
        if (gameObject.GetComponent<AudioSource>() != null) { gameObject.GetComponent<AudioSource>().Stop(); }

        // A pile the hoe is still carrying was destroyed on attach but never credited, so it is
        // put back before the hoe goes away.
        if (hoe.IsEnabled() == true && hoe.HasDirt() == true) { CreateDirt(); }

        hoe.Disable();
        duck.Enable();

        // Scales each removal so the helper clears the remaining share in fewer piles. The
        // defaults give 6 / 3 = 2, so each duck removal adds about 0.267 and three of them cover
        // the 0.8.
        incrementMultiplier = (float)dirtPiles / (float)dirtPilesWithHelper;

        hintLabel.text = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_DragSeedling_Helper_Hint_2, "Hint");
        hintLabel.Commit();
    }
    
    ////////////

    public override void Setup()
    {
        // Spawns the larger of the two counts so either tool has enough piles; relies on Awake
        // having read the counts first.
        for (int i = 0, count = Mathf.Max(dirtPiles, dirtPilesWithHelper); i < count; ++i) { CreateDirt(); }

        swipeCollider.enabled = false;

        hoe.Disable();
        duck.Disable();

        // Handlers add up on each call, so calling Setup again would run them twice per event.
        hoe.dirtAttached += new Hoe2.DirtAttached(DirtAttachedToHoe);
        hoe.dirtDettached += new Hoe2.DirtDettached(DirtDettachedFromHoe);

        hintLabel.text = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_DragSeedling_Hint, "Hint");
        hintLabel.Commit();

        if (seedlingStarted != null) { seedlingStarted(); }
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
        // The helper is offered only after the seedling is planted, since it replaces the hoe
        // stage.
        return seedlingInPlace;
    }

    public override float GetProgress()
    {
        // progress is not clamped in this class; once Update marks the step done, this reports
        // exactly 1.
        if (isDone == true) { return 1.0f; }
        else                { return progress; }
    }

    public override bool IsDone()
    {
        return isDone;
    }

    public override int GetSkipPrice()
    {
        return GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_DragSeedling_Skip_Cost, 10);
    }

    public override int GetHelperAnimalPrice()
    {
        return GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_DragSeedling_Helper_Cost, 10);
    }
}

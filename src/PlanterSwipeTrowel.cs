/*
 * Runs a hole-filling step in which dirt piles are cleared from a heap onto a ring around the
 * hole. The trowel carries piles through its attach and detach events. The mutt helper, once
 * bought, throws one pile per press: along the swipe if the finger drags, or in a random direction
 * if it does not. Each cleared pile adds a fixed share of progress, scaled up after the helper is
 * bought, and Update marks the step done when progress reaches 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanterSwipeTrowel : PlanterStep
{
    /// <summary>
    /// Seconds each thrown pile takes to reach its spot.
    /// </summary>
    private const float dirtTweenDuration = 0.2f;

    public Transform hole;
    public BoxCollider holeBounds;
    public tk2dBaseSprite holeSprite;
    public BoxCollider swipeCollider;

    public Transform dirtParent;
    public GameObject[] dirtPrefabs;

    public Transform dirtAroundHoleParent;
    public Trowel trowel;
    public Mutt mutt;

    public Transform dirtParticleParent;
    private GameObject dirtParticleObject;
    private ParticleSystem dirtParticleEmitter;

    private int dirtPiles;
    private int dirtPilesWithHelper;
    private float increment;
    private float incrementMultiplier;
    /// <summary>
    /// True once a drag in the current press has thrown a pile; it keeps a swipe to one pile and
    /// stops the release from throwing another.
    /// </summary>
    private bool swipeRecorded;
    private float startTime;

    void Awake()
    {
        dirtParticleObject = NGUITools.AddChild(dirtParticleParent.gameObject, (GameObject)Resources.Load("Particles/Planter/Trowel_Dirt", typeof(GameObject)));
        dirtParticleEmitter = dirtParticleObject.GetComponent<ParticleSystem>();

        dirtPiles           = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_SwipeTrowel_Piles       , 6);
        dirtPilesWithHelper = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_SwipeTrowel_Helper_Piles, 3);
        // With the default 6 piles each is worth 1 / 6, so clearing all six reaches 1.
        increment           = 1.0f / dirtPiles;
        incrementMultiplier = 1.0f;
	}

    void Update()
    {
        if (progress >= 1.0f)
        {
            isDone = true;
        }
    }

    void OnPress(bool press)
    {
        if (mutt.IsEnabled() == true)
        {
            // A release with no recorded swipe still throws a pile. Both direction components are
            // random in 0..1, so the pile goes toward +x and +y by up to about 170 units (120 ×
            // √2).
            if (press == false && swipeRecorded == false && dirtParent.childCount > 0)
            {
                RemoveDirt(dirtParent.GetChild(UnityEngine.Random.Range(0, dirtParent.childCount)).gameObject.GetComponent<Dirt>(), new Vector3(UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f)));
                mutt.Animate();
            }

            // Reset on both press and release, so each new press starts unrecorded.
            swipeRecorded = false;
        }

        if (trowel.IsEnabled() == true && press == true && dirtParent.childCount > 0) { trowel.Animate(); }
    }

    void OnDrag(Vector2 delta)
    {
        if (mutt.IsEnabled() == true)
        {
            if (swipeRecorded == false && dirtParent.childCount > 0)
            {
                swipeRecorded = true;
                // Only the first drag event of a press throws, along the normalized swipe
                // direction.
                RemoveDirt(dirtParent.GetChild(UnityEngine.Random.Range(0, dirtParent.childCount)).gameObject.GetComponent<Dirt>(), (Vector3)delta.normalized);
                mutt.Animate();
            }
        }
    }

    void RemoveDirt(Dirt dirt, Vector3 direction)
    {
        dirt.gameObject.transform.parent = dirtAroundHoleParent;

        Vector3 from = dirt.gameObject.transform.localPosition;

        from.z = 0.0f;

        dirt.gameObject.transform.localPosition = from;
        dirt.DisablePickUp();

        Vector3 to = from + direction * 120.0f;
        TweenPosition tween = TweenPosition.Begin(dirt.gameObject, dirtTweenDuration, to);
        tween.from = from;
        tween.method = UITweener.Method.EaseOut;

        progress += increment * incrementMultiplier;
    }

    void CreateDirt()
    {
        GameObject dirt = NGUITools.AddChild(dirtParent.gameObject, dirtPrefabs[UnityEngine.Random.Range(0, dirtPrefabs.Length)]);

        float y_min = -30.0f;
        float y_max = 30.0f;

        float x = Mathf.Round(UnityEngine.Random.Range(-49.0f, 61.0f));
        float y = Mathf.Round(UnityEngine.Random.Range(y_min, y_max));
        // x is a random whole number in -49..61 and y in -30..30. z follows y linearly, so y = -30
        // gives z = -50, y = 0 gives 0 and y = 30 gives 50.
        float z = Mathf.Lerp(-50.0f, 50.0f, (y + (y_max - y_min) * 0.5f) / (y_max - y_min));;

        dirt.transform.localPosition = new Vector3(x, y, z);
    }

	/// <summary>
	/// Destroys a random pile, not necessarily the one touched, and plays the dirt particles;
	/// progress is credited on detach.
	/// </summary>
	void DirtAttachedToTrowel() // Trowel attached dirt from dirt parent
	{
		Destroy(dirtParent.GetChild(UnityEngine.Random.Range(0, dirtParent.childCount)).gameObject);
		dirtParticleEmitter.Play();
	}

	void DirtDettachedFromTrowel(GameObject dirt)
	{
        // The clone keeps the carried dirt's world x and y but its own z under the ring parent.
        GameObject dirtAroundHole = NGUITools.AddChild(dirtAroundHoleParent.gameObject, dirt);
        dirtAroundHole.SetActive(true);

        Vector3 position = dirt.transform.position;

        position.z = dirtAroundHole.transform.position.z;

        dirtAroundHole.transform.position = position;

        progress += increment * incrementMultiplier;
	}

    void _EnableHelperAnimal()
    {
        if (gameObject.GetComponent<AudioSource>() != null) { gameObject.GetComponent<AudioSource>().Stop(); }

        // A pile the trowel is still carrying was destroyed on attach but never credited, so it is
        // put back before the trowel goes away.
        if (trowel.IsEnabled() == true && trowel.HasDirt() == true) { CreateDirt(); }

        trowel.Disable();
        mutt.Enable();

        // The defaults give 6 / 3 = 2, so each mutt throw adds 1/3 of progress.
        incrementMultiplier = (float)dirtPiles / (float)dirtPilesWithHelper;

        hintLabel.text = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_SwipeTrowel_Helper_Hint, "Hint");
        hintLabel.Commit();
    }
    
    ////////////

    public override void Setup()
    {
        // Spawns the larger of the two counts; Awake must have read them first.
        for (int i = 0, count = Mathf.Max(dirtPiles, dirtPilesWithHelper); i < count; ++i) { CreateDirt(); }

        trowel.Enable();
        mutt.Disable();

        // Handlers add up on each call, so calling Setup again would run them twice per event.
        trowel.dirtAttached += new Trowel.DirtAttached(DirtAttachedToTrowel);
        trowel.dirtDettached += new Trowel.DirtDettached(DirtDettachedFromTrowel);

        hintLabel.text = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_SwipeTrowel_Hint, "Hint");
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
        return GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_SwipeTrowel_Skip_Cost, 10);
    }

    public override int GetHelperAnimalPrice()
    {
        return GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_SwipeTrowel_Helper_Cost, 10);
    }
}

/*
 * Runs a fertilizing step timed by tool use. Update takes the bounds of the bucket or, once
 * enabled, the goat helper. While that tool is in use over the bed, it adds time and places an
 * animated fertilizer patch at the tool unless one already lies there. Progress is counted time
 * over a configured duration, and the step is done at 1. GetCopyOfFertilizerGameObjects returns a
 * clone of the placed patches, filling the bed first if the step is unfinished.
 */
using UnityEngine;

public class PlanterPourFertilizer : PlanterStep
{
    public Bucket bucket;
    public Goat goat;

	public BoxCollider boundsCollider;
	public Transform fertilizerParent;
    public GameObject[] fertilizerPrefabs;

    private float duration;
    private float durationWithHelper;
    private float incrementMultiplier;
    private float timeElapsed;

	void Awake()
	{
        duration = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_Fertilizer_Seconds       , 5.0f);
        durationWithHelper = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_Fertilizer_Helper_Seconds, 2.5f);
        incrementMultiplier = 1.0f;
	}

    void Update()
    {
        Bounds bounds = bucket.GetBounds();

        // With the goat enabled, its bounds replace the bucket's.
        if (goat.IsEnabled() == true) { bounds = goat.GetBounds(); }

        if (bucket.IsBeingUsed() == true || goat.IsBeingUsed() == true)
        {
            if (bounds.Intersects(boundsCollider.bounds) == true)
            {
                Vector3 position = gameObject.transform.InverseTransformPoint(bounds.center);

                bool shouldAddFertilizer = true;

                // Adds no patch while the tool overlaps an existing one, so holding still does not
                // stack patches.
                for (int index = 0; index < fertilizerParent.childCount; ++index)
                {
                    Transform fertilizer = fertilizerParent.GetChild(index);

                    BoxCollider collider = fertilizer.gameObject.GetComponent<BoxCollider>();

                    if (bounds.Intersects(collider.bounds) == true)
                    {
                        shouldAddFertilizer = false;
                        break;
                    }
                }

                if (shouldAddFertilizer == true) { AddFertilizer(position, true); }

                //increment progress only when poured over bounds of fertilizer
                timeElapsed += Time.deltaTime * incrementMultiplier;
            }
        }

        // With the default 5 seconds, 2.5 seconds of pouring gives 0.5; Clamp01 caps progress at
        // 1.
        progress = Mathf.Clamp01(timeElapsed / duration);
        
        if (progress >= 1.0f)
        {
            isDone = true;
        }
    }
	
    /// <summary>
    /// Places a patch 30 units below the given point; animated patches grow from zero to full scale
    /// over 0.5 seconds with ease-out.
    /// </summary>
    void AddFertilizer(Vector3 localPosition, bool animated = false)
    {
		GameObject fertilizer = NGUITools.AddChild(fertilizerParent.gameObject, fertilizerPrefabs[Random.Range(0, fertilizerPrefabs.Length)]);

        if (animated == true)
        {
            // The tween acts on the first tk2d sprite found in the patch, not on the patch root.
            tk2dBaseSprite sprite = fertilizer.GetComponentInChildren<tk2dBaseSprite>();
            TweenScale animation = TweenScale.Begin(sprite.gameObject, 0.5f, Vector3.one);

            animation.from = Vector3.zero;
            animation.method = UITweener.Method.EaseOut;
        }

        Vector3 position = localPosition;
        position.y -= 30.0f;
        // Integer Random.Range excludes its maximum, so z is -3, -2 or -1.
        position.z = Random.Range(-3, 0);
        fertilizer.transform.localPosition = position;
    }

    /// <summary>
    /// Returns a new copy of the whole fertilizer parent, which the caller owns. If the step is not
    /// done, ten plain patches are first added to the original at random points in the collider's
    /// box, so the copy shows a covered bed.
    /// </summary>
    public GameObject GetCopyOfFertilizerGameObjects()
    {
        if (isDone == false)
        {
            // Built from the collider's center and size, so the box is in the collider's local
            // coordinates.
            Bounds bounds = new Bounds(boundsCollider.center, boundsCollider.size);

            int count = 10;

            for (int index = 0; index < count; ++index)
            {
                AddFertilizer(new Vector3(Random.Range(bounds.min.x, bounds.max.x), 
                                          Random.Range(bounds.min.y, bounds.max.y), 0.0f), false);
            }
        }

        // The patches added above stay in the original too, so each call made before the step is
        // done adds ten more.
        return (GameObject)GameObject.Instantiate(fertilizerParent.gameObject);
    }

    void _EnableHelperAnimal()
    {
        if (gameObject.GetComponent<AudioSource>() != null) { gameObject.GetComponent<AudioSource>().Stop(); }

        bucket.Disable();
        goat.Enable();

        // The defaults give 5 / 2.5 = 2, which halves the time still needed.
        incrementMultiplier = duration / durationWithHelper;

        hintLabel.text = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_Fertilizer_Helper_Hint, "Hint");
        hintLabel.Commit();
    }

    ////////////

    public override void Setup()
    {
        bucket.Enable();
        goat.Disable();

        hintLabel.text = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_Fertilizer_Hint, "Hint");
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
        return GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_Fertilizer_Skip_Cost, 10);
    }

    public override int GetHelperAnimalPrice()
    {
        return GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_Fertilizer_Helper_Cost, 10);
    }
}

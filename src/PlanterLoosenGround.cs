/*
 * Runs a ground-loosening step timed by tool use. Each frame Update takes the bounds of the shovel
 * or, once enabled, the gopher helper. While that tool is in use over the dirt area, it drops a
 * dirt pile at the tool unless one already lies there, and adds time if the tool was dragged.
 * Progress is counted time over a configured duration, and the step is done when it reaches 1. One
 * particle object, made in Awake, is moved to each new pile and replayed.
 */
using UnityEngine;

public class PlanterLoosenGround : PlanterStep
{
    public Shovel shovel;
    public Gopher gopher;

    public BoxCollider dirtCollider;
    public Transform dirtParent;
    public GameObject[] dirtPrefabs;

    public Transform dirtParticleParent;
    private GameObject dirtParticleObject;
    private ParticleSystem dirtParticleEmitter;

    private float duration;
    private float durationWithHelper;
    private float incrementMultiplier;
    private float timeElapsed;

	void Awake()
	{
        // Loads the shovel-dirt particle prefab from Resources once and instantiates it under
        // dirtParticleParent; AddDirt reuses this single instance.
        dirtParticleObject = NGUITools.AddChild(dirtParticleParent.gameObject, (GameObject)Resources.Load("Particles/Planter/Shovel_Dirt", typeof(GameObject)));
        dirtParticleEmitter = dirtParticleObject.GetComponent<ParticleSystem>();

        duration = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_LoosenGround_Seconds       , 5.0f);
        durationWithHelper = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_LoosenGround_Helper_Seconds, 2.5f);
        incrementMultiplier = 1.0f;
	}

    void Update()
    {
        Bounds bounds = shovel.GetBounds();

        // The gopher's bounds win when it is enabled, so after the helper is bought the shovel's
        // position is ignored.
        if (gopher.IsEnabled() == true) { bounds = gopher.GetBounds(); }

        if (shovel.IsBeingUsed() == true || gopher.IsBeingUsed() == true)
        {
            if (bounds.Intersects(dirtCollider.bounds) == true)
            {
                // A new pile goes at the tool centre, converted into this object's local space.
                Vector3 position = gameObject.transform.InverseTransformPoint(bounds.center);

                bool shouldAddDirt = true;

                // Adds no pile while the tool overlaps any existing one, so holding the tool still
                // does not stack a pile every frame.
                for (int index = 0; index < dirtParent.childCount; ++index)
                {
                    Transform dirt = dirtParent.GetChild(index);

                    BoxCollider collider = dirt.gameObject.GetComponent<BoxCollider>();

                    if (bounds.Intersects(collider.bounds) == true)
                    {
                        shouldAddDirt = false;
                        break;
                    }
                }

                if (shouldAddDirt == true) { AddDirt(position); }

                // Only dragging counts toward progress; resting the tool on the dirt adds piles
                // but no time.
                if (shovel.WasDragged () || gopher.WasDragged())
                {
					timeElapsed += Time.deltaTime * incrementMultiplier;
				}
            }
        }

        progress = Mathf.Clamp01(timeElapsed / duration);

        if (progress >= 1.0f)
        {
            isDone = true;
        }
    }

    void AddDirt(Vector3 localPosition)
    {
        GameObject dirt = NGUITools.AddChild(dirtParent.gameObject, dirtPrefabs[Random.Range(0, dirtPrefabs.Length)]);

        float maxY = dirtCollider.bounds.max.y;
        float minY = dirtCollider.bounds.min.y;

        Vector3 position = localPosition;
        position.y -= 30.0f;
        // z follows y across the dirt area's height. With a height of 100, y = -50 gives z = -50
        // and y = 0 gives z = 0; Lerp clamps anything outside.
        position.z =  Mathf.Lerp(-50.0f, 50.0f, (position.y + (maxY - minY) * 0.5f) / (maxY - minY));
        dirt.transform.localPosition = position;

        dirtParticleObject.transform.localPosition = position;
        dirtParticleEmitter.Play();
    }

    void _EnableHelperAnimal()
    {
        if (gameObject.GetComponent<AudioSource>() != null) { gameObject.GetComponent<AudioSource>().Stop(); }

        shovel.Disable();
        gopher.Enable();

        // The defaults give 5 / 2.5 = 2, which halves the time still needed.
        incrementMultiplier = duration / durationWithHelper;

        hintLabel.text = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_LoosenGround_Helper_Hint, "Hint");
        hintLabel.Commit();
    }
    
    ////////////

    public override void Setup()
    {
        shovel.Enable();
        gopher.Disable();

        hintLabel.text = GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_LoosenGround_Hint, "Hint");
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
        return GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_LoosenGround_Skip_Cost, 10);
    }

    public override int GetHelperAnimalPrice()
    {
        return GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_LoosenGround_Helper_Cost, 10);
    }
}

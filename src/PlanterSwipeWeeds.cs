/*
 * Runs a weeding step. Setup scatters a random number of weed objects under weedParent. Each
 * frame, Update lets the rake, or the chicken once the helper is enabled, add time to the weeds it
 * touches while in use. Each weed's time over duration, capped at 1, is averaged into progress,
 * and isDone stays set once that average reaches 1. Setup must run before Update so that weeds is
 * set, and Awake supplies duration and the multiplier.
 */
using UnityEngine;

public class PlanterSwipeWeeds : PlanterStep {
	public Seedling seedling;
	public Transform weedParent;
	public GameObject weedPrefab;
	public Rake rake;
	public Chicken chicken;
	private int weeds;
	private float duration, durationWithHelper, incrementMultiplier;
	
	private void Awake() {
		duration = GameVariablesManager.GetValueOrDefault<float>(GameVariableID.Planter_Weeding_Seconds, 2f);
		durationWithHelper = GameVariablesManager.GetValueOrDefault<float>(GameVariableID.Planter_Weeding_Helper_Seconds, 0.5f);
		incrementMultiplier = 1f;
	}
	
	private void Update() {
		// The chicken's bounds replace the rake's whenever the chicken is enabled, so after the
		// helper swap, contact is tested against the chicken.
		Bounds rakeBounds = rake.GetBounds();
		if(chicken.IsEnabled())
			rakeBounds = chicken.GetBounds();
		
		progress = 0f;
		for(int i = 0; i < weedParent.childCount; i ++) {
			Weed weed = weedParent.GetChild(i).gameObject.GetComponent<Weed>();
			if(weed != null) {
				if(rake.IsBeingUsed() || chicken.IsBeingUsed()) {
					if(rakeBounds.Intersects(weed.GetBounds())) {
						weed.IncrementTime(incrementMultiplier);
						weed.AnimateEffect();
					}
				}
				
				float time = weed.GetTime();
				if(time >= duration && weed.IsEnabled())
					weed.Animate();
					
				// Example: with 10 weeds and a duration of 2, five weeds at time 2 and five at
				// time 1 give (5 + 2.5) / 10 = 0.75.
				progress += Mathf.Clamp01(time / duration);
			}
		}
		progress /= weeds;
		if(progress >= 1f)
			isDone = true;
	}
	
	private void _EnableHelperAnimal() {
		if(gameObject.GetComponent<AudioSource>() != null)
			gameObject.GetComponent<AudioSource>().Stop();
	
		rake.Disable();
		chicken.Enable();
		
		// With the defaults of 2 and 0.5 seconds this is 2 / 0.5 = 4, the factor each contact
		// frame passes to IncrementTime.
		incrementMultiplier = duration / durationWithHelper;
		hintLabel.text = GameVariablesManager.GetValueOrDefault<string>(GameVariableID.Planter_Weeding_Helper_Hint, "Hint");
		hintLabel.Commit();
	}
	
	public override void Setup() {
		int minWeeds = GameVariablesManager.GetValueOrDefault<int>(GameVariableID.Planter_Weeding_Min_Weeds, 10);
		int maxWeeds = GameVariablesManager.GetValueOrDefault<int>(GameVariableID.Planter_Weeding_Max_Weeds, 15);
		// Random.Range on ints excludes its upper bound, hence the +1; the defaults give 10 to 15
		// weeds.
		weeds = Random.Range(minWeeds, maxWeeds + 1);
		
		for(int i = 0; i < weeds; i ++) {
			GameObject newWeed = NGUITools.AddChild(weedParent.gameObject, weedPrefab);
			float minY = -164f;
			float maxY = 300f;
			float x = 0f;
			float y = 0f;
			// Rejection sampling: the pair is redrawn while the point falls left of x = -220 and
			// below y = 43. The whole pair is then redrawn while y lands in the band from -30 to
			// 40.
			do {
				do {
					x = Mathf.Round(Random.Range(-300f, 220f));
					y = Mathf.Round(Random.Range(minY, maxY));
				} while(x < -220f && y < 43f);
			}while(y >= -30 && y <= 40);
			// Depth follows height: t = (y + 232) / 464, clamped by Lerp. So y = 100 gives t ≈
			// 0.716 and z ≈ 21.6, and y = 300 clamps to z = 50.
			float z = Mathf.Lerp(-50f, 50f, (y + ((maxY - minY) / 2f)) / (maxY - minY));
			newWeed.transform.localPosition = new Vector3(x, y, z);
		}
		// Each setup starts with the rake active and the chicken off; _EnableHelperAnimal reverses
		// this.
		rake.Enable();
		chicken.Disable();
		
		hintLabel.text = GameVariablesManager.GetValueOrDefault<string>(GameVariableID.Planter_Weeding_Hint, "Hint");
		hintLabel.Commit();
		
		if(TutorialManager.IsTutorialFinished() && shouldPlayPurchaseHelperAudio && !PlayerDataSerializer.GetPlayerData().unlockAll && !PlayerDataSerializer.GetPlayerData().unlockHelpers) {
		}
	}
	public override void Skip() {
	}
	
	public override void EnableHelperAnimal() {
		_EnableHelperAnimal();
	}
	public override bool IsHelperAnimalPurchasable() {
		return true;
	}
	
	/// <summary>
	/// Once done, reports 1 regardless of the latest average.
	/// </summary>
	public override float GetProgress() {
		if(isDone)
			return 1f;
		return progress;
	}
	public override bool IsDone() {
		return isDone;
	}
	public override int GetSkipPrice() {
		return GameVariablesManager.GetValueOrDefault<int>(GameVariableID.Planter_Weeding_Skip_Cost, 10);
	}
	public override int GetHelperAnimalPrice() {
		return GameVariablesManager.GetValueOrDefault<int>(GameVariableID.Planter_Weeding_Helper_Cost, 10);
	}
}

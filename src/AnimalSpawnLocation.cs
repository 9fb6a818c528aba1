/*
 * A spawn spot that shows at most one animal at a time. A tappable object for each animal
 * definition is created from a resource prefab on first use, cached and reused. Spawn shows the
 * object and marks it as current; a tap pays the reward and updates stored counters; moving down
 * hides the object and frees the spot.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimalSpawnLocation : MonoBehaviour
{
	public delegate void Tapped ();
	public Tapped tapped;
	
	/// <summary>
	/// Makes this spot load prefab2 instead of prefab, and the spawn controller uses it to separate
	/// low-coin spots from normal ones.
	/// </summary>
	public bool useHeadPrefab;
	
	private Dictionary<Animal, TappableAnimal> animals = new Dictionary<Animal, TappableAnimal>();
	private TappableAnimal currentAnimal;
	
	private float timeOnScreen;
	private int reward;
	
	
	public void Spawn (Animal animal, float time, int _reward)
	{
		// A spot already showing an animal ignores further calls and keeps its stored time and
		// reward.
		if (currentAnimal != null)
			return;
		
		timeOnScreen = time;
		reward = _reward;
			
		TappableAnimal tappableAnimal = null;
		
		if (!animals.ContainsKey(animal)) {
			string path = animal.prefab;
			if (useHeadPrefab)
				path = animal.prefab2;
			
			GameObject prefab = (GameObject)Resources.Load(path);
			GameObject go = NGUITools.AddChild(gameObject, prefab);
			TappableAnimal ta = go.GetComponent<TappableAnimal>();
			ta.SetAnimal(animal);
			ta.Hide();
			
			ta.animalTapped += AnimalTapped;
			ta.movedDown += AnimalMovedDown;
			
			// Cached by definition, so later spawns of the same animal reuse this object and its
			// event hookups.
			animals[animal] = ta;
		}
		
		tappableAnimal = animals[animal];
		tappableAnimal.Show();
		tappableAnimal.PopUp(timeOnScreen);
		currentAnimal = tappableAnimal;
	}
	
	public bool HasAnimal ()
	{
		return currentAnimal != null;
	}
	
	private void AnimalTapped (Animal animal)
	{	
		NGUITools.PlaySound((AudioClip)Resources.Load("Sounds/Effects/GM_TapCritterButtonRevised", typeof(AudioClip)));
		
		// reward is the value from the most recent Spawn call on this spot.
		CoinManager.AddPromised(reward);
		Vector3 p = animals[animal].gameObject.transform.position;
		p.z = -2010;
		CoinFadeOut.Begin(animals[animal].gameObject.transform.parent.parent, reward, p);
		
		// These stored counters are read, increased by this tap and written back, so they build up
		// across sessions.
		ValPlayerPrefs.SetInt("GUIDE_ANIMALS_TAPPED", ValPlayerPrefs.GetInt("GUIDE_ANIMALS_TAPPED") + 1);
		
		// earned per coin for each level
		int existingCoins = ValPlayerPrefs.GetInt("earn_curr", 0);
		ValPlayerPrefs.SetInt("earn_curr", existingCoins + reward);

		// track session currencies
		int existingSessionCoins = ValPlayerPrefs.GetInt("level_earn_curr", 0);
		ValPlayerPrefs.SetInt("level_earn_curr", existingSessionCoins + reward);

		GameObject obj = new GameObject("CoinCountUp");
		obj.transform.position = gameObject.transform.position;
		CoinCountUp coinCountUpScript = obj.AddComponent<CoinCountUp>();
		StartCoroutine(coinCountUpScript.CountUp(reward, UnityEngine.Object.FindObjectOfType<CoinDisplay>()));

		if (tapped != null)
			tapped();
		
		// Non-cachable animals are destroyed after the tap and dropped from the cache, so the next
		// spawn of that animal loads a new instance.
		if (animal.isNotCachable) {
			GameObject go = animals[animal].gameObject;
			animals.Remove(animal);
			Destroy(go);
		}
	}
	
	private void AnimalMovedDown (Animal animal)
	{
		// Clearing currentAnimal makes HasAnimal return false, which lets the controller offer
		// this spot again.
		TappableAnimal tappableAnimal = animals[animal];
		tappableAnimal.Hide();
		currentAnimal = null;
	}
}

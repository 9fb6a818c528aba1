/*
 * Schedules animal appearances in the garden sector that is currently centered. Centering a sector
 * cancels any pending spawns and, after a random delay, restarts the cycle through InitialSpawn.
 * Each Spawn then picks animals by weight from those not on cooldown, places them at free
 * locations, and reschedules itself with Invoke. Cooldowns are held in two index-matched lists and
 * counted down every frame in Update. When the coin total is at or below a low threshold, only
 * head-prefab locations and a fixed reward range are used.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimalSpawnController : MonoBehaviour
{
	public static int animalsTapped;
	public GardenController gardenController;
	public CoinDisplay coinDisplay;
	
	/// <summary>
	/// cooldown and cooldownTimes are parallel: entry i of each describes the same animal, so every
	/// add and remove must change both lists at the same index.
	/// </summary>
	private List<Animal> cooldown = new List<Animal>();
	private List<float> cooldownTimes = new List<float>();
	
	void Awake ()
	{
		gardenController.sectorCentered += SectorCentered;
		
		coinDisplay.CreateCoins();
	}
	
	// Update is called once per frame
	void Update ()
	{
		for (int i = 0; i < cooldown.Count; i++) {
			cooldownTimes[i] -= Time.deltaTime;
			if (cooldownTimes[i] <= 0) {
				RemoveAnimalFromCooldown(cooldown[i]);
			}
		}
	}
	
	private void InitialSpawn ()
	{
		// Cooldowns are cleared so that each newly centered sector starts with every animal
		// available, and then the first Spawn is queued.
		CancelInvoke("InitialSpawn");
		CancelInvoke("Spawn");
		ClearCooldownList();
		Invoke("Spawn", 0f);
	}
	
	private void ClearCooldownList ()
	{
		cooldown.Clear();
		cooldownTimes.Clear();
	}
	
	
	private List<Animal> GetAnimalsNotOnCooldown ()
	{
		List<Animal> list = new List<Animal>();
		
		List<Animal> animals = AnimalDataManager.GetAllAnimals();
		for (int i = 0; i < animals.Count; i++) {
			if (!IsAnimalOnCooldown(animals[i])) {
				list.Add(animals[i]);
			}
		}
		
		return list;
	}
	
	private bool IsAnimalOnCooldown (Animal animal)
	{
		return cooldown.Contains(animal);
	}
	
	/// <summary>
	/// Removing the animal first keeps at most one entry per animal, so a second call replaces its
	/// timer rather than adding another one. The timer is a random gap between the animal's min and
	/// max plus additionalTime.
	/// </summary>
	private void PutAnimalOnCooldown (Animal animal, float additionalTime)
	{
		RemoveAnimalFromCooldown(animal);
		cooldown.Add(animal);
		cooldownTimes.Add(Random.Range(animal.minTimeBetween, animal.maxTimeBetween) + additionalTime);
	}
	
	private void RemoveAnimalFromCooldown (Animal animal)
	{
		if (cooldown.Contains(animal)) {
			int index = cooldown.IndexOf(animal);
			cooldown.RemoveAt(index);
			cooldownTimes.RemoveAt(index);
		}
	}
	
	/// <summary>
	/// With belowThreshold, only empty head-prefab locations qualify; otherwise only empty non-head
	/// locations do, so the two sets never mix.
	/// </summary>
	private List<AnimalSpawnLocation> GetAvailableSpawns (bool belowThreshold)
	{
		SectorController sector = gardenController.GetCurrentSector();
		AnimalSpawnLocation[] allSpawnLocations = sector.GetSpawnLocations();
		List<AnimalSpawnLocation> availableSpawns = new List<AnimalSpawnLocation>();
		
		for (int i = 0; i < allSpawnLocations.Length; i++) {
			if (!allSpawnLocations[i].HasAnimal()) {
				if (belowThreshold) {
					if (allSpawnLocations[i].useHeadPrefab)
						availableSpawns.Add(allSpawnLocations[i]);
				} else if (!allSpawnLocations[i].useHeadPrefab) {
					availableSpawns.Add(allSpawnLocations[i]);
				}
			}
		}
		
		return availableSpawns;
	}
	
	private Animal GetAvailableAnimal ()
	{
		List<Animal> possibleAnimals = GetAnimalsNotOnCooldown();
		if (possibleAnimals.Count == 0)
			return null;
		
		// Each animal is added weight times, so a uniform pick favours heavier animals: weights 3
		// and 1 give 75% and 25%. A weight of zero or less adds nothing, which is why the empty
		// list is checked again below.
		List<Animal> weightedAnimals = new List<Animal>();
		for (int i = 0; i < possibleAnimals.Count; i++) {
			Animal animal = possibleAnimals[i];
			for (int j = 0; j < animal.weight; j++) {
				weightedAnimals.Add(animal);
			}
		}
		
		if (weightedAnimals.Count == 0)
			return null;
		
		return weightedAnimals[Random.Range(0, weightedAnimals.Count)];
	}
	
	private int GetRewardForAnimal (Animal animal, bool belowThreshold)
	{
		// The range grows linearly with currentNeighbor. For example, neighbor 2, progressionMin 5
		// and animalMin 10 give a min of 20.
		float min = PlayerDataSerializer.GetPlayerData().currentNeighbor * animal.progressionMin + animal.animalMin;
		float max = PlayerDataSerializer.GetPlayerData().currentNeighbor * animal.progressionMax + animal.animalMax;
		if (belowThreshold) {
			min = GameVariablesManager.GetValueOrDefault<int>(GameVariableID.Animal_Low_Coin_Threshold_Reward_Min);
			max = GameVariablesManager.GetValueOrDefault<int>(GameVariableID.Animal_Low_Coin_Threshold_Reward_Max);
		}
		// The float range includes both ends, and rounding up turns a min of 20.2 into at least
		// 21.
		return (int)Mathf.Ceil(Random.Range(min, max));
	}
	
	private void Spawn ()
	{
		CancelInvoke("Spawn");
		
		// While any of these overlays is open, or the tutorial is unfinished, Spawn polls again
		// every 0.3 seconds instead of spawning.
		if (FindObjectOfType(typeof(ExpandedPlotOverlay)) != null ||
		    FindObjectOfType(typeof(FlowerPickerPopup)) != null ||
		    FindObjectOfType(typeof(MysteryFlowerPopup)) != null ||
		    FindObjectOfType(typeof(ThoughtBubble)) != null ||
		    FindObjectOfType(typeof(LoadVideoPopup)) != null ||
		    FindObjectOfType(typeof(MerchandisingController)) != null ||
		    FindObjectOfType(typeof(NoInternetConnectionAvailablePopup)) != null ||
		    FindObjectOfType(typeof(GardenBasketMeter)) != null ||
		    !TutorialManager.IsTutorialFinished()) {
			Invoke("Spawn", 0.3f);
			return;
		}
		
		
		bool belowThreshold = CoinManager.GetTotal() <= GameVariablesManager.GetValueOrDefault<int>(GameVariableID.Animal_Low_Coin_Threshold);
		
		
		int spawnCount = 1;
		// The int range excludes its upper end, so with the default of 2 the roll is always 1 and
		// only one animal spawns. With 4, the roll is at most 3, which allows up to two extra
		// chances; each chance needs a fresh draw below the chance value, and the first failure
		// stops the loop.
		int roll = Random.Range(1, GameVariablesManager.GetValueOrDefault<int>(GameVariableID.Animal_Max_Animals_On_Screen, 2));
		for (int i = 1; i < roll; i++) {
			float f = Random.Range(0f, 1f);
			if (f < GameVariablesManager.GetValueOrDefault<float>(GameVariableID.Animal_Additional_Animal_Chance,
			                                              0.25f)) {
				spawnCount++;
			} else {
				break;
			}
		}
		
		
		List<AnimalSpawnLocation> availableSpawns = GetAvailableSpawns(belowThreshold);
		// This ends as the longest cooldown among the animals spawned, so the next Spawn waits
		// until all of them are gone. It is set to 1 second when every animal is on cooldown.
		float longestStayTime = float.MinValue;
		for (int i = 0; i < spawnCount; i++) {
			if (availableSpawns.Count == 0)
				break;
			
			Animal animalToSpawn = GetAvailableAnimal();
			if (animalToSpawn == null) {
				longestStayTime = 1f;
				break;
			}
			
			AnimalSpawnLocation spawnLocation = availableSpawns[Random.Range(0, availableSpawns.Count)];
			// Removing the chosen spot keeps two animals from sharing a location in the same pass.
			availableSpawns.Remove(spawnLocation);
			
			float timeOnScreen = Random.Range(animalToSpawn.minStayTime, animalToSpawn.maxStayTime);
			int reward = GetRewardForAnimal(animalToSpawn, belowThreshold);
			
			// An animal with a non-positive reward is not placed and gets no cooldown, but its
			// location stays used for the rest of this pass.
			if (reward <= 0) {
				continue;
			}
			
			spawnLocation.Spawn(animalToSpawn, timeOnScreen, reward);
			
			// The same value also becomes the extra cooldown time, so the animal is blocked for
			// its random gap plus its stay time plus 1.6 seconds.
			float cooldownTime = timeOnScreen + 1.6f;
			PutAnimalOnCooldown(animalToSpawn, cooldownTime);
			
			if (longestStayTime < cooldownTime)
				longestStayTime = cooldownTime;
		}
		
		Invoke("Spawn", longestStayTime);
	}
	
	private void SectorCentered (SectorController sectorController)
	{
		float min = GameVariablesManager.GetValueOrDefault<float>(GameVariableID.Animal_Min_Time_On_Sector, 10f);
		float max = GameVariablesManager.GetValueOrDefault<float>(GameVariableID.Animal_Max_Time_On_Sector, 15f);
		float time = Random.Range(min,max);
		// Both pending calls are canceled, so centering again restarts the delay instead of
		// stacking spawn cycles.
		CancelInvoke("InitialSpawn");
		CancelInvoke("Spawn");
		Invoke("InitialSpawn", time);
	}
}

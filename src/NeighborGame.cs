/*
 * Runs a turn-based defence game on three lanes (regions A, B and C), each an array of cloud slots
 * where slot 0 is the spawn point and the last slot is the losing line. An AI turn first moves
 * every cloud one slot forward and then spawns new clouds at slot 0, either at random or from a
 * preset queue. A player turn either damages clouds or pushes them back and merges them, and a
 * pushed region skips its next advance. Every change is reported through the public delegate
 * fields, which are invoked without a null check and so must all be assigned before any turn is
 * played.
 */
using System.Collections.Generic;
using UnityEngine;

public class NeighborGame {
	public GameOver gameOver;
	/// <summary>
	/// Raised with true when nothing is left to spawn and the board is empty, and with false when a
	/// cloud sits in a region's last slot as that region advances.
	/// </summary>
	public delegate void GameOver(bool win);
	
	public CloudCreated cloudCreated;
	public delegate void CloudCreated(Region region, Cloud cloud, int index);
	
	public CloudAdvanced cloudAdvanced;
	public delegate void CloudAdvanced(Region region, Cloud cloud, int from, int to);
	
	public CloudPushedBack cloudPushedBack;
	public delegate void CloudPushedBack(Region region, Cloud cloud, int from, int to);
	
	public CloudMerged cloudMerged;
	public delegate void CloudMerged(Region region, Cloud mainCloud, List<Cloud> clouds);
	
	public CloudAttacked cloudAttacked;
	public delegate void CloudAttacked(Region region, Cloud cloud, int damage, bool destroyed);
	
	public enum Status {
		Playing,
		Win,
		Lose
	}
	
	public enum Region {
		/// <summary>
		/// Powers of two so regions combine as flags; for example A | C is 5, and PlayerTurn treats
		/// that as an attack on A and on C.
		/// </summary>
		A = 1, B = 2, C = 4
	}
	
	public enum AttackType {
		None, Dissolve, PushBack
	}
	
	public class Cloud {
		
		/// <summary>
		/// Shared by every game instance; counts each Cloud ever constructed.
		/// </summary>
		static int createdCount = 0;
		private int hp;
		
		public Cloud (int _hp) {
			hp = _hp;
			createdCount ++;
		}
		
		public int GetHP () {
			return hp;
		}
		
		public void AddHP (int v) {
			hp += v;
		}
		
		public void SubtractHP (int v) {
			hp -= v;
		}
		
	}
	
	private int spaces;
	private int totalCloudsToSpawn;
	private int minCloudHP;
	private int maxCloudHP;
	private float spawnChance1;
	private float spawnChance2;
	private float spawnChance3;
	private int cloudsToSpawn;
	private Cloud[] cloudsA;
	private Cloud[] cloudsB;
	private Cloud[] cloudsC;
	private bool regionAFrozen;
	private bool regionBFrozen;
	private bool regionCFrozen;
	private List<PresetCloudSpawn> presetClouds;
	
	public NeighborGame (int _spaces, int _minClouds, int _maxClouds, int _minCloudHP, int _maxCloudHP, float chance1, float chance2, float chance3, PresetCloudSpawn[] preset) {
		spaces = _spaces;
		// Unity's integer Random.Range excludes its upper bound, so the + 1 makes the cloud count
		// inclusive; for example min 3 and max 5 gives 3, 4 or 5.
		totalCloudsToSpawn = Random.Range (_minClouds, _maxClouds + 1);
		minCloudHP = _minCloudHP;
		maxCloudHP = _maxCloudHP;
		cloudsToSpawn = totalCloudsToSpawn;
		cloudsA = new Cloud[spaces];
		cloudsB = new Cloud[spaces];
		cloudsC = new Cloud[spaces];
		spawnChance1 = chance1;
		spawnChance2 = chance2;
		spawnChance3 = chance3;
		// A non-empty preset replaces the random count and HP range: the count becomes the number
		// of preset entries, and the HP range becomes the lowest and highest preset HP.
		if (preset != null && preset.Length > 0) {
			presetClouds = new List<PresetCloudSpawn> (preset);
			totalCloudsToSpawn = presetClouds.Count;
			cloudsToSpawn = totalCloudsToSpawn;
			minCloudHP = int.MaxValue;
			maxCloudHP = 0;
			for (int i = 0; i < presetClouds.Count; i ++) {
				PresetCloudSpawn sp = presetClouds [i];
				if (sp.hp < minCloudHP) {
					minCloudHP = sp.hp;
				}
				if (sp.hp > maxCloudHP) {
					maxCloudHP = sp.hp;
				}
			}
		}
	}
	
	public int GetSpaces () {
		return spaces;
	}
	
	public Status GetStatus () {
		// check for losing status
		if (cloudsA [cloudsA.Length - 1] != null || cloudsB [cloudsB.Length - 1] != null || cloudsC [cloudsC.Length - 1] != null) {
			return Status.Lose;
		}
		// check for winning status
		if (cloudsToSpawn <= 0) {
			if (GetActiveCloudCountInRegion (Region.A) <= 0 && GetActiveCloudCountInRegion (Region.B) <= 0 && GetActiveCloudCountInRegion (Region.C) <= 0) {
				return Status.Win;
			}		
		}
		return Status.Playing;
	}
	
	public float GetProgress () {
		int cloudsSpawned = 0;
		cloudsSpawned += GetActiveCloudCountInRegion (Region.A);
		cloudsSpawned += GetActiveCloudCountInRegion (Region.B);
		cloudsSpawned += GetActiveCloudCountInRegion (Region.C);
		// This counts clouds already removed from play. For example, with 10 in total, 4 still to
		// spawn and 3 on the board, the result is 3, so progress is 0.3.
		cloudsSpawned = totalCloudsToSpawn - (cloudsToSpawn + cloudsSpawned);
		return Mathf.Clamp01 ((float)cloudsSpawned / (float)totalCloudsToSpawn);
	}

	public bool HasCloudInRegionPastIndex (Region region, int index) {
		Cloud[] clouds = GetCloudsForRegion (region);
		// The given index is included in the search.
		for (int i = index; i < clouds.Length; i ++) {
			if (clouds [i] != null) {
				return true;
			}
		}
		return false;
	}
	
	public void AITurn () {
		// Advancing first empties slot 0 in every region that isn't frozen, which leaves room for
		// this turn's spawns.
		AdvanceClouds ();
		SpawnClouds ();
	}
	
	private void SpawnClouds () {
		if (presetClouds != null) {
			SpawnPresetClouds ();
		} else {
			SpawnRandomClouds ();
		}
	}
	
	private void SpawnPresetClouds () {
		// Preset clouds arrive one at a time, and only once every region is empty.
		if (presetClouds.Count > 0) {
			// check if no clouds are in any region, spawn a cloud
			if (GetActiveCloudCountInRegion (Region.A) == 0 && GetActiveCloudCountInRegion (Region.B) == 0 && GetActiveCloudCountInRegion (Region.C) == 0) {
				PresetCloudSpawn sp = presetClouds [0];
				presetClouds.RemoveAt (0);
				SpawnCloudInRegion (sp.region, 0, sp.hp);
				cloudsToSpawn = presetClouds.Count;
			}
		} else {
			// check if game is over
			if (GetActiveCloudCountInRegion (Region.A) == 0 && GetActiveCloudCountInRegion (Region.B) == 0 && GetActiveCloudCountInRegion (Region.C) == 0) {
				gameOver (true);
			}
		}
	}
	
	private void SpawnRandomClouds () {
		// Only regions whose spawn slot is free can receive a cloud, and each spawn removes its
		// region from this list so no region gets two clouds in one turn.
		List<Region> regionsWaiting = new List<Region> ();
		if (GetCloudsForRegion (Region.A) [0] == null) {
			regionsWaiting.Add (Region.A);
		}
		if (GetCloudsForRegion (Region.B) [0] == null) {
			regionsWaiting.Add (Region.B);
		}
		if (GetCloudsForRegion (Region.C) [0] == null) {
			regionsWaiting.Add (Region.C);
		}
		if (regionsWaiting.Count == 0) {
			return;
		}
		// try to spawn
		int cloudsSpawned = 0;
		
		// attempt to spawn first cloud
		if (cloudsToSpawn > 0 && Random.Range (0f, 1f) <= spawnChance1) {
			int random = Random.Range (0, regionsWaiting.Count);
			SpawnCloudInRegion (regionsWaiting [random], 0);
			regionsWaiting.RemoveAt (random);
			cloudsSpawned ++;
			cloudsToSpawn --;
		}
		// check for minimum clouds
		if (GetActiveCloudCountInRegion (Region.A) <= 0 && GetActiveCloudCountInRegion (Region.B) <= 0 && GetActiveCloudCountInRegion (Region.C) <= 0) {
			if (cloudsToSpawn <= 0) {
				gameOver (true);
				return;
			}
			int random = Random.Range (0, regionsWaiting.Count);
			SpawnCloudInRegion (regionsWaiting [random], 0);
			regionsWaiting.RemoveAt (random);
			cloudsSpawned ++;
			cloudsToSpawn --;
		}
		// attempt to spawn second cloud
		if (cloudsSpawned == 1 && cloudsToSpawn > 0 && Random.Range (0f, 1f) <= spawnChance2) {
			if (regionsWaiting.Count > 0) {
				int random = Random.Range (0, regionsWaiting.Count);
				SpawnCloudInRegion (regionsWaiting [random], 0);
				regionsWaiting.RemoveAt (random);
				cloudsSpawned ++;
				cloudsToSpawn --;
			}
		}
		// attempt to spawn third cloud
		if (cloudsSpawned == 2 && cloudsToSpawn > 0 && Random.Range (0f, 1f) <= spawnChance3) {
			if (regionsWaiting.Count > 0) {
				int random = Random.Range (0, regionsWaiting.Count);
				SpawnCloudInRegion (regionsWaiting [random], 0);
				regionsWaiting.RemoveAt (random);
				cloudsSpawned ++;
				cloudsToSpawn --;
			}
		}
	}
	
	private void SpawnCloudInRegion (Region region, int index) {
		SpawnCloudInRegion (region, index, Random.Range (minCloudHP, maxCloudHP + 1));
	}
	
	private void SpawnCloudInRegion (Region region, int index, int hp) {
		Cloud[] clouds = GetCloudsForRegion (region);
		// An occupied slot is left as it is, and then no cloud is created and no event is raised.
		if (clouds [index] == null) {
			clouds [index] = new Cloud (hp);
			cloudCreated (region, clouds [index], index);
		}
	}
	
	public void PlayerTurn (Region regions, AttackType attackType, int damage) {
		if ((regions & Region.A) == Region.A) {
			ProcessAttackInRegion (Region.A, attackType, damage);
		}
		if ((regions & Region.B) == Region.B) {
			ProcessAttackInRegion (Region.B, attackType, damage);
		}
		if ((regions & Region.C) == Region.C) {
			ProcessAttackInRegion (Region.C, attackType, damage);
		}
	}
	
	/// <summary>
	/// AttackType.None matches neither branch, so it does nothing.
	/// </summary>
	private void ProcessAttackInRegion (Region region, AttackType attackType, int damage) {
		if (attackType == AttackType.Dissolve) {
			AttackCloudsInRegion (region, damage);
		} else if (attackType == AttackType.PushBack) {
			PushBackCloudsInRegion (region, damage);
		}
	}
	
	private void AttackCloudsInRegion (Region region, int damage) {
		Cloud[] clouds = GetCloudsForRegion (region);
		// Clouds are hit from the slot nearest the losing line backward, and each cloud hit lowers
		// the damage for the next by one. For example, damage 3 against clouds in slots 4, 2 and 1
		// deals 3, 2 and 1, and a damage of 0 ends the loop.
		for (int i = clouds.Length - 1; i >= 0; i --) {
			if (damage <= 0) {
				break;
			}
			Cloud cloud = clouds [i];
			if (cloud != null) {
				cloud.SubtractHP (damage);
				bool destroyed = false;
				if (clouds [i].GetHP () <= 0) {
					clouds [i] = null;
					destroyed = true;
				}
				cloudAttacked (region, cloud, damage, destroyed);
				damage = Mathf.Clamp (damage - 1, 0, int.MaxValue);
			}
		}
	}
	
	private void PushBackCloudsInRegion (Region region, int spaces) {
		// A frozen region skips its next advance; AdvanceCloudsInRegion clears the flag when it
		// skips.
		FreezeRegion (region);
		Cloud[] clouds = GetCloudsForRegion (region);
		List<Cloud>[] pushedClouds = new List<Cloud>[clouds.Length];
		// Despite the names, the cloud is read from index 'to' and stored under index 'from', so a
		// cloud in slot k moves to slot max(k - spaces, 0). With 5 slots and spaces 2, slots 0, 1
		// and 2 all map to 0, slot 3 to 1 and slot 4 to 2. Each source slot is cleared as it is
		// read, so no cloud moves twice.
		for (int i = -spaces; i < clouds.Length; i ++) {
			int to = Mathf.Clamp (i + spaces, 0, clouds.Length - 1);
			int from = Mathf.Clamp (i, 0, clouds.Length - 1);
			if (clouds [to] == null) {
				continue;
			}
			if (pushedClouds [from] == null) {
				pushedClouds [from] = new List<Cloud> ();
			}
			cloudPushedBack (region, clouds [to], to, from);
			pushedClouds [from].Add (clouds [to]);
			clouds [to] = null;
		}
		for (int i = 0; i < pushedClouds.Length; i ++) {
			List<Cloud> clds = pushedClouds [i];
			if (clds == null || clds.Count == 0) {
				continue;
			}
			Cloud biggestCloud = null;
			// When several clouds land in one slot, only the one with the highest HP is kept; on a
			// tie the first one collected wins. The others leave the board, and their HP isn't
			// added to the survivor.
			for (int j = 0; j < clds.Count; j ++) {
				if (biggestCloud == null || clds [j].GetHP () > biggestCloud.GetHP ()) {
					biggestCloud = clds [j];
				}
			}
			if (biggestCloud != null) {
				cloudMerged (region, biggestCloud, clds);
				clouds [i] = biggestCloud;
			}
		}
	}
	
	private Cloud[] GetCloudsForRegion (Region region) {
		if (region == Region.A) {
			return cloudsA;
		} else if (region == Region.B) {
			return cloudsB;
		} else if (region == Region.C) {
			return cloudsC;
		}
		// Combined flag values such as A | B match no branch and get null.
		return null;
	}
	
	private int GetActiveCloudCountInRegion (Region region) {
		Cloud[] clouds = GetCloudsForRegion (region);
		int c = 0;
		for (int i = 0; i < clouds.Length; i ++) {
			if (clouds [i] != null) {
				c ++;
			}
		}
		return c;
	}
	
	private bool IsRegionFrozen (Region region) {
		if (region == Region.A) {
			return regionAFrozen;
		} else if (region == Region.B) {
			return regionBFrozen;
		} else if (region == Region.C) {
			return regionCFrozen;
		}
		return false;
	}
	
	private void FreezeRegion (Region region) {
		if (region == Region.A) {
			regionAFrozen = true;
		} else if (region == Region.B) {
			regionBFrozen = true;
		} else if (region == Region.C) {
			regionCFrozen = true;
		}
	}
	
	private void UnfreezeRegion (Region region) {
		if (region == Region.A) {
			regionAFrozen = false;
		} else if (region == Region.B) {
			regionBFrozen = false;
		} else if (region == Region.C) {
			regionCFrozen = false;
		}
	}
	
	private void AdvanceClouds () {
		AdvanceCloudsInRegion (Region.A);
		AdvanceCloudsInRegion (Region.B);
		AdvanceCloudsInRegion (Region.C);
	}
	
	private void AdvanceCloudsInRegion (Region region) {
		if (IsRegionFrozen (region)) {
			UnfreezeRegion (region);
			return;
		}
		Cloud[] clouds = GetCloudsForRegion (region);
		// The loop walks from the end toward slot 1 so that each cloud is copied forward before
		// its own slot is overwritten. A cloud already in the last slot stays there and ends the
		// game instead of being overwritten. The event fires for every shifted slot, so the cloud
		// it passes can be null.
		for (int i = clouds.Length - 1; i > 0; i --) {
			int to = i;
			int from = i - 1;
			int check = i + 1;
			if (check >= clouds.Length && clouds [to] != null) {
				gameOver (false);
			} else {
				clouds [to] = clouds [from];
				cloudAdvanced (region, clouds [to], from, to);
				// Only slot 0 needs clearing, because every higher slot was overwritten earlier in
				// the loop.
				if (from == 0) {
					clouds [from] = null;
				}
			}
		}
	}
	
}

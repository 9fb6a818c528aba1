/*
 * Holds every saved player field, including coins, tutorial and neighbor progress, unlock flags,
 * the garden and both baskets; PlayerDataSerializer writes and reads it whole as XML. The
 * constructor creates the lists, garden and baskets, so a fresh object has no null collections.
 * Upgrade converts data stored at version 1 to version 2, rebuilding defeated neighbors and the
 * consolidated basket from older fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

[Serializable]
public class PlayerData {
	public int promisedCoins;
	public int realCoins;
	public bool startingCoinsAwarded;
	
	public int currentNeighbor;
	public int currentMysteryFlowerIndex;
	
	public int highestFreeSector;
	
	public bool rototillerEnabled;
	public bool shouldShowAnimalTutorial;
	public float animalTutorialSecondsElapsed;
	
	public int neighborVisits;
	
	public bool neighborConversationPlayed;
	
	public bool gameCompletedMessagePlayed;
	public bool gameCompleted;
	
	public bool tutorialStarted;
	public int currentTutorial;
	public int currentTutorialSubStep;
	public bool tutorialFinished;
	
	public int tutorialFlower1Bought;
	public int tutorialFlower2Bought;
	public int tutorialFlower3Bought;
	public int tutorialMysteryFlowerBought;
	
	public List<string> flowers;
	public List<string> defeatedNeighbors;
	
	public bool unlockAll;
	public bool unlockFlowers;
	public bool unlockHelpers;
	public bool unlockSectors;
	public bool unlockMap;
	public bool unlockNoAds;
	public bool rewardedVideoWatched;
	
	public Garden garden;
	public Basket basket;
	public ConsolidatedBasket consolidatedBasket;
	
	/// <summary>
	/// New objects start at 2; a loaded file that stores version 1 overwrites this, and only that
	/// value makes Upgrade act.
	/// </summary>
	public int version = 2;
	
	public PlayerData() {
		flowers = new List<string>();
		defeatedNeighbors = new List<string>();
		garden = new Garden();
		basket = new Basket();
		consolidatedBasket = new ConsolidatedBasket();
	}
	
	public void Upgrade() {
		if(version == 1) {
			version = 2;
			// An unfinished tutorial is restarted from step 0, and neighbors and basket are left
			// as loaded.
			if(!tutorialFinished) {
				tutorialStarted = false;
				currentTutorial = 0;
				tutorialFinished = false;
			} else {
				string[] neighbors = new string[] {
					"CAVE",
					"MANSION",
					"TREEHOUSE",
					"HOUSEBOAT",
					"WINDMILL",
					"RANCH",
					"ISLAND",
					"PASTURE",
					"MOUNTAIN",
					"WATERFALL",
					"GATEHOUSE",
					"CASTLE"
				};
				defeatedNeighbors = new List<string>();
				// Otherwise, the first currentNeighbor names count as beaten: currentNeighbor 3
				// adds the first three entries of the list.
				if(gameCompleted) {
					defeatedNeighbors.AddRange(neighbors);
				}else {
					for(int i = 1; i <= currentNeighbor; i ++)
						defeatedNeighbors.Add(neighbors[i - 1]);
				}
				
				consolidatedBasket = new ConsolidatedBasket();
				// Each old basket slot's amount is credited to both of its flower's colors; slots
				// whose name matches no flower data are skipped.
				foreach(BasketSlot slot in basket.slots) {
					Flower f = FlowerDataManager.GetFlowerWithKey(slot.flower);
					if(f != null) {
						_UpgradeBasketAddFlower(f.key, f.primaryColor, slot.amount);
						_UpgradeBasketAddFlower(f.key, f.secondaryColor, slot.amount);
					}
				}
			}
		}
	}
	
	private void _UpgradeBasketAddFlower(string flower, Flower.Color c, int amount) {
		// None and White are never credited to the consolidated basket.
		if(c == Flower.Color.None || c == Flower.Color.White)
			return;
		consolidatedBasket.SetFlower(flower, c);
		consolidatedBasket.AddAmount(c, amount);
	}
}

/*
 * Builds a sideways two-row grid of flower cells under an NGUI scroll view, chooses which flowers
 * to show from the saved player data, and passes clicks on them to listeners. LoadFlowers rebuilds
 * everything: it destroys the old cells, builds an ordered flower list, creates one cell per
 * flower column by column, places the start and end markers around the content, and starts a
 * coroutine that animates the cells. A finished store purchase calls LoadFlowers again through the
 * static event subscribed in Awake, so the locks are redrawn. flowerCellsLoaded gets the cell list
 * after each rebuild, and flowerSelected gets the flower of a clicked cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlowerPicker : MonoBehaviour
{
	public delegate void FlowerCellsLoaded (List<FlowerCell> cells);
	public delegate void FlowerSelected (Flower flower);
	public FlowerCellsLoaded flowerCellsLoaded;
	public FlowerSelected flowerSelected;
	public UIPanel panel;
	public UIScrollView scrollView;
	public Transform content;
	public Transform start;
	public Transform end;
	
	/// <summary>
	/// Trailing cell added only without full access; it is kept here so the next rebuild can
	/// destroy it.
	/// </summary>
	GameObject everyFlowerIsAvailable;
	List<FlowerCell> cells = new List<FlowerCell> ();
	
	void Awake ()
	{
		// Subscription to a static event, paired with the removal in OnDestroy, so a destroyed
		// picker is no longer called after purchases.
		StoreManager.purchaseComplete += PurchaseComplete;
	}
	
	void OnDestroy ()
	{
		StoreManager.purchaseComplete -= PurchaseComplete;
	}
	
	public void Show ()
	{
		gameObject.SetActive (true);
	}
	
	public void Hide ()
	{
		gameObject.SetActive (false);
	}
	
	public void LoadFlowers ()
	{
		// Destroy the previous cells first, so repeated calls do not stack duplicate cells.
		foreach (FlowerCell cell in cells) {
			Destroy (cell.gameObject);
		}
	
		if (everyFlowerIsAvailable != null) {
			Destroy (everyFlowerIsAvailable);
		}
		cells.Clear ();
	
		List<FlowerGroup> flowerGroups = FlowerDataManager.GetAllFlowerGroups ();
		List<Flower> flowers = new List<Flower> ();
		List<string> unlockedFlowers = PlayerDataSerializer.GetPlayerData ().flowers;
		bool fullAccess = false;

		// Full access shows only the first flower of each group, in group order, and no cell is
		// locked later.
		if (PlayerDataSerializer.GetPlayerData ().unlockAll || PlayerDataSerializer.GetPlayerData ().unlockFlowers) {
			fullAccess = true;
			for (int i = 0; i < flowerGroups.Count; i++) {
				flowers.Add (flowerGroups[i].flowers[0]);
			}
		}
		else
		{
			List<string> specialFlowers = new List<string> ();
			List<string> largeFlowers = new List<string> ();
			List<string> flowerBushes = new List<string> ();

			// These keys are added before the unlocked ones. They appear even if not unlocked and
			// are then locked in the layout loop.
			largeFlowers.Add ("Yellow CallaLily");

			flowerBushes.Add ("Blue BellFlower");
			flowerBushes.Add ("Pink Daisy");

			for (int i = 0; i < unlockedFlowers.Count; i ++) {
				Flower flower = FlowerDataManager.GetFlowerWithKey (unlockedFlowers[i]);
				// Unknown keys and flowers with a zero primary color are skipped. Special flowers
				// also need a nonzero secondary color. The Contains checks keep each key once per
				// category.
				if (flower != null && flower.primaryColor != 0) {
					if (flower.group.category == FlowerGroup.Category.Special && flower.secondaryColor != 0 && !specialFlowers.Contains (flower.key)) {
						specialFlowers.Add (flower.key);
					} else if (flower.group.category == FlowerGroup.Category.Large && !largeFlowers.Contains (flower.key)) {
						largeFlowers.Add (flower.key);
					} else if (flower.group.category == FlowerGroup.Category.Small && !flowerBushes.Contains (flower.key)) {
						flowerBushes.Add (flower.key);
					}
				}
			}

			specialFlowers.Sort ();
			largeFlowers.Sort ();
			flowerBushes.Sort ();

			for (int i = 0; i < specialFlowers.Count; i++) {
				flowers.Add (FlowerDataManager.GetFlowerWithKey (specialFlowers[i]));
			}

			for (int i = 0; i < largeFlowers.Count; i++) {
				flowers.Add (FlowerDataManager.GetFlowerWithKey (largeFlowers[i]));
			}

			for (int i = 0; i < flowerBushes.Count; i++) {
				flowers.Add (FlowerDataManager.GetFlowerWithKey (flowerBushes[i]));
			}

			// Default list, used when the game variable supplies none. Keys with no flower, or
			// whose flower is already listed, are skipped.
			string[] highPriorityFlowerKeys = { 
				"Pink Blue BeardedIris", 
				"Blue Red Orchid", 
				"Purple Orange Lantana", 
				"Blue Pink Columbine", 
				"Purple Yellow Water Lily", 
				"Orange Blue BirdParadise",
				"Yellow SunFlower",
				"Blue Green BeardedIris",
				"Pink Yellow ImperialLily",
				"Red Rose",
				"Purple SnapDragon",
				"Pink CallaLily",
				"Blue Tulip"
			};

			string[] flowerKeys = GameVariablesManager.GetValueOrDefault(GameVariableID.Misc_FlowerPicker_HighPriorityFlowers, highPriorityFlowerKeys);

			for (int i = 0; i < flowerKeys.Length; i ++) {
				Flower newFlower = FlowerDataManager.GetFlowerWithKey (flowerKeys[i]);
				if (newFlower != null && !flowers.Contains (newFlower)) {
					flowers.Add (newFlower);
				}
			}

			specialFlowers.Clear ();
			largeFlowers.Clear ();
			flowerBushes.Clear ();

			// Appends each group's first flower after the unlocked and high-priority ones, again
			// as special, large, then small, each sorted by key.
			for (int i = 0; i < flowerGroups.Count; i ++) {
				FlowerGroup group = flowerGroups[i];
				if (group.category == FlowerGroup.Category.Special) {
					specialFlowers.Add (group.flowers[0].key);
				} else if (group.category == FlowerGroup.Category.Large) {
					largeFlowers.Add (group.flowers[0].key);
				} else if (group.category == FlowerGroup.Category.Small) {
					flowerBushes.Add (group.flowers[0].key);
				}
			}

			specialFlowers.Sort ();
			largeFlowers.Sort ();
			flowerBushes.Sort ();

			for (int i = 0; i < specialFlowers.Count; i++) {
				flowers.Add (FlowerDataManager.GetFlowerWithKey (specialFlowers[i]));
			}

			for (int i = 0; i < largeFlowers.Count; i++) {
				flowers.Add (FlowerDataManager.GetFlowerWithKey (largeFlowers[i]));
			}

			for (int i = 0; i < flowerBushes.Count; i++) {
				flowers.Add (FlowerDataManager.GetFlowerWithKey (flowerBushes[i]));
			}
			
		}
		
		GameObject prefab = (GameObject)Resources.Load ("Prefabs/FlowerCell");
        // Takes the cell width from the first widget in the prefab, including inactive children.
        float cellWidth = prefab.GetComponentsInChildren<UIWidget>(true)[0].width;
        float padding = 28.0f;
        float x = 0.0f;
		
		start.localPosition = new Vector3 (x, 0.0f, 0.0f);
		x += cellWidth / 2.0f + padding;

		float animationDelay = 0.0f;

		// Even indexes open a new column in the top row at y 102, and odd ones go below at y -143.
		// With a width of 200, columns sit at x 128, 356, 584. Each new column adds 0.08 to the
		// animation delay.
		for(int i = 0; i < flowers.Count; i ++) {
			float y = 102f;
			if (i % 2 == 0) {
				if (i > 0) {
					x += cellWidth + padding;
					animationDelay += 0.08f;
				}
			} else {
				y = y - 245f;
			}
			
			GameObject cellObj = NGUITools.AddChild (content.gameObject, prefab);
			cellObj.transform.localPosition = new Vector3(x, y, 0.0f);
			
			Flower flower = flowers[i];
			FlowerCell cell = cellObj.GetComponent<FlowerCell>();
			cell .flowerClicked += FlowerClicked;
			cell.SetFlower(flower);
			
			if (!fullAccess) {
				
				// Locked if the flower has no primary color or the player's saved list lacks its
				// key.
				if (flower .primaryColor == 0 || !unlockedFlowers.Contains(flower.key)) {
					cell.Lock();
				}
			}
			
			cells.Add(cell);
			cell.SetAnimationDelay(animationDelay);
		}
		
		// Right margin after the last column, mirroring the left one.
		x += cellWidth / 2.0f + padding;
		
		if (!fullAccess) {
			everyFlowerIsAvailable = NGUITools.AddChild (content.gameObject, (GameObject)Resources.Load ("Prefabs/EveryFlowerIsAvailableCell"));
			// Moves by half the widget's width before placing it, so the cell is centred and ends
			// a padding short of the end marker.
			x += everyFlowerIsAvailable.GetComponent<UIWidget>().width / 2.0f;
			everyFlowerIsAvailable.transform.localPosition = new Vector3(x, 0.0f, 0.0f);
			x += everyFlowerIsAvailable.GetComponent<UIWidget>().width / 2.0f + padding;
		}
		
		// The end marker sits at the right edge of all content, and the scroll view is then reset.
		end.localPosition = new Vector3 (x, 0.0f, 0.0f);
		
		scrollView.ResetPosition ();

		StartCoroutine(AnimateCells());
		
		if (flowerCellsLoaded != null) {
			flowerCellsLoaded(cells);
		}
	}

	/// <summary>
	/// Resets every cell's scale, waits two frames, then starts each cell's animation with its
	/// stored delay.
	/// </summary>
	IEnumerator AnimateCells() {
		for (int i = 0; i < cells.Count; i ++) {
			cells[i].ResetScale();
		}
		yield return null;
		yield return null;
		for (int i = 0; i < cells.Count; i ++) {
			cells[i].Animate();
		}
	}
	
	public void FlowerClicked (Flower flower)
	{
		// The click sound plays and the flower is passed on only when a listener is set; otherwise
		// the click is ignored.
		if (flowerSelected != null) {
			NGUITools.PlaySound ((AudioClip)Resources.Load ("Sounds/Effects/PlanterMode_FlowerButton", typeof(AudioClip)));
			flowerSelected (flower);
		}
	}
	
	public void UnlockAllClicked ()
	{
		StoreManager.ShowMerchandising ("UnlockAll");
	}

	public void UnlockFlowersClicked ()
	{
		StoreManager.ShowMerchandising ("UnlockFlowers");
	}
	
	void PurchaseComplete ()
	{
		LoadFlowers ();
	}
}

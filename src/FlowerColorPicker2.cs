/*
 * Lets the player pick a primary and then a secondary color for a flower group. The result is the
 * group's flower with that color pair. SetFlowerGroup clears both picks and builds the primary
 * row, plus a secondary row of locked None swatches. Picking a primary rebuilds the secondary row
 * from that primary's available secondaries and clears a secondary that no longer fits. UpdateFill
 * and UpdateName redraw the icon, both fills, the highlights, the name and the Next state from the
 * two fields. Next sends the chosen flower through flowerColorSelected only when both colors are
 * set and differ. After a purchase, while the picker is visible, both rows are rebuilt and the old
 * picks are replayed.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlowerColorPicker2 : MonoBehaviour
{
	public FlowerColorSelected flowerColorSelected;
	
	public Transform swatchParent;
	public Transform secondarySwatchParent;
	public tk2dBaseSprite primaryFill;
	public tk2dBaseSprite secondaryFill;
	
	public Transform iconParent;
	
	public GameObject largeFrame;
	public GameObject specialFrame;
	
	public tk2dSlicedSprite nameSprite;
	public tk2dTextMesh nameLabel;
	public UIImageButtonTk2d nextButton;
	
	private GameObject flowerObject;
	
	private FlowerGroup flowerGroup;
	private Flower.Color primaryColor;
	private Flower.Color secondaryColor;
	
	public delegate void FlowerColorSelected(Flower flower);
	
	private List<Swatch> swatches = new List<Swatch>();
	private List<Swatch> secondarySwatches = new List<Swatch>();
	
	void Awake()
	{
		StoreManager.purchaseComplete += PurchaseComplete;
	}

	void OnDestroy()
	{
		StoreManager.purchaseComplete -= PurchaseComplete;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void SetFlowerGroup(FlowerGroup group)
	{
		flowerGroup = group;
		primaryColor = Flower.Color.None;
		secondaryColor = Flower.Color.None;
		
		UpdateFill();
		UpdateName();
		
		primaryFill.color = Color.clear;
		secondaryFill.color = Color.clear;
		
		largeFrame.SetActive(false);
		specialFrame.SetActive(false);
		
		if(flowerGroup.category == FlowerGroup.Category.Large)
		{
			largeFrame.SetActive(true);
		}
		
		if(flowerGroup.category == FlowerGroup.Category.Special)
		{
			largeFrame.SetActive(true);
			specialFrame.SetActive(true);
		}
		
		SetColors(swatchParent, swatches, flowerGroup.GetPrimaryColors(), true, false);
		
		// Until a primary is picked, the secondary row holds seven None swatches, all forced
		// locked below.
		List<Flower.Color> defaultSecondaryColors = new List<Flower.Color>();
		for(int i = 0; i < 7; i++)
		{
			defaultSecondaryColors.Add(Flower.Color.None);
		}
		
		SetColors(secondarySwatchParent, secondarySwatches, defaultSecondaryColors, false, true);
	}
	
	/// <summary>
	/// Clears the given list, destroys parent's children and lays out one swatch per color,
	/// subscribing each to the primary or secondary click handler. The primary flag picks both the
	/// handler and the ownership rule used for locking. forceLock locks every swatch whatever the
	/// unlock flags say.
	/// </summary>
	void SetColors(Transform parent, List<Swatch> swatches, List<Flower.Color> colors, bool primary, bool forceLock)
	{
		bool unlockFlowers = true;

		swatches.Clear();

		for(int i = 0; i < parent.childCount; i++)
		{
			GameObject.Destroy(parent.GetChild(i).gameObject);
		}

		if(colors.Contains(Flower.Color.White))
		{
			colors.Remove(Flower.Color.White);
		}

		float width = 82f;
		float gapSize = 4f;

		int maxSwatchesPerColumn = colors.Count / 2;
		// Same centering as a single row with an 86 step. For example, the seven None swatches
		// give 7/2 = 3 and a start of -258, running -172, -86, 0, 86, 172 and 258.
		float xPosition = -(maxSwatchesPerColumn * width + maxSwatchesPerColumn * gapSize);

		if(colors.Count % 2 == 0)
		{
			xPosition = -(((colors.Count - 1) * width + (colors.Count - 1) * gapSize) / 2f);
		}

		List<string> flowers = PlayerDataSerializer.GetPlayerData().flowers;

		// The local flag is true, so any set unlockAll or unlockFlowers skips all ownership locks.
		bool unlock = PlayerDataSerializer.GetPlayerData().unlockAll || PlayerDataSerializer.GetPlayerData().unlockFlowers == unlockFlowers;

		for(int i = 0; i < colors.Count; i++)
		{
			GameObject obj = NGUITools.AddChild(parent.gameObject, (GameObject)Resources.Load("Prefabs/Swatch", typeof(GameObject)));
			obj.transform.localPosition = new Vector3(xPosition, 0f, 0f);

			Swatch swatch = obj.GetComponent<Swatch>();
			swatch.SetColor(colors[i]);
			swatches.Add(swatch);

			if(primary)	swatch.swatchClicked += PrimarySwatchClicked;
			else		swatch.swatchClicked += SecondarySwatchClicked;

			if(!unlock)
			{
				if(primary)
				{
					// lockSwatch becomes true once an owned flower is found, and the swatch is
					// locked only if it stays false. So a primary stays open when any flower with
					// that primary and one of its secondaries is collected.
					bool lockSwatch = false;

					List<Flower.Color> availableSecondaries = flowerGroup.GetSecondaryColorsWithPrimaryColor(colors[i]);
					for(int j = 0; j < availableSecondaries.Count; j++)
					{
						if(flowers.Contains(flowerGroup.GetFlowerWithColor(colors[i], availableSecondaries[j]).key))
						{
							lockSwatch = true;
							break;
						}
					}

					if(!lockSwatch)
					{
						swatch.Lock();
					}
				}
				else
				{
					// This reads primaryColor, which is why PrimarySwatchClicked sets the new
					// primary before rebuilding the secondary row.
					if(!flowers.Contains(flowerGroup.GetFlowerWithColor(primaryColor, colors[i]).key))
					{
						swatch.Lock();
					}
				}
			}

			if(forceLock)
			{
				swatch.Lock();
			}

			xPosition += width + gapSize;
		}
	}
	
	void UpdateFill()
	{
		if(flowerObject != null)
		{
			GameObject.Destroy(flowerObject);
		}

		Flower flower = flowerGroup.GetFlowerWithColor(primaryColor, secondaryColor);

		flowerObject = flower.CreateIcon();
		flowerObject.transform.parent = iconParent;
		flowerObject.transform.localPosition = Vector3.zero;
		flowerObject.transform.localScale = Vector3.one;
		
		primaryFill.color = Flower.GetColorForFlowerColor(primaryColor);
		secondaryFill.color = Flower.GetColorForFlowerColor(secondaryColor);
		
		// Next is enabled only for two set, different colors. NextClicked checks the same
		// condition again before firing.
		nextButton.isEnabled = primaryColor != Flower.Color.None && secondaryColor != Flower.Color.None && (primaryColor != secondaryColor);
		
		for(int i = 0; i < swatches.Count; i++)
		{
			swatches[i].Unhighlight();
			
			if(primaryColor != Flower.Color.None && swatches[i].GetColor() == primaryColor)
			{
				swatches[i].Highlight();
			}
		}
		
		for(int i = 0; i < secondarySwatches.Count; i++)
		{
			secondarySwatches[i].Unhighlight();
			
			// None is never highlighted, so the extra None swatch stays plain even while no
			// secondary is picked.
			if(secondaryColor != Flower.Color.None && secondarySwatches[i].GetColor() == secondaryColor)
			{
				secondarySwatches[i].Highlight();
			}
		}
	}
	
	void UpdateName()
	{
		if(primaryColor == Flower.Color.None)
		{
			nameLabel.text = flowerGroup.name;
			nameLabel.Commit();
			return;
		}
		
		// Reached only with a primary picked; the secondary may still be None here.
		string name = flowerGroup.GetFlowerWithColor(primaryColor, secondaryColor).name;
		float width = nameLabel.GetEstimatedMeshBoundsForString(name).size.x + 20;
		if(width > 178f)
		{
			nameSprite.dimensions = new Vector2(width, nameSprite.dimensions.y);
		}
		nameLabel.text = name;
		nameLabel.Commit();
	}
	
	void TriggerSelectEvent()
	{
		if(flowerColorSelected != null)
		{
			flowerColorSelected(flowerGroup.GetFlowerWithColor(primaryColor));
		}
	}

	public void PrimarySwatchClicked(Flower.Color color)
	{
		if(color == Flower.Color.None || primaryColor == color)
		{
			return;
		}

		NGUITools.PlaySound((AudioClip)Resources.Load("Sounds/Effects/PlanterMode_ColorButton", typeof(AudioClip)));
		primaryColor = color;

		// A secondary equal to the new primary would keep Next disabled, and one that the new primary
		// has no flower with would leave no flower to show, so either is cleared.
		if(primaryColor == secondaryColor || flowerGroup.GetFlowerWithColor(primaryColor, secondaryColor) == null)
		{
			secondaryColor = Flower.Color.None;
		}

		UpdateFill();
		UpdateName();

		// An extra None entry goes on the end of the secondary list, so the rebuilt row has one
		// more swatch than the primary has secondaries.
		List<Flower.Color> availableSecondaries = flowerGroup.GetSecondaryColorsWithPrimaryColor(primaryColor);
		availableSecondaries.Add(Flower.Color.None);

		SetColors(secondarySwatchParent, secondarySwatches, availableSecondaries, false, false);

		// A secondary that the new row locks is not owned with this primary, so it is cleared too.
		if(secondaryColor != Flower.Color.None && secondarySwatches.Exists(swatch => swatch.GetColor() == secondaryColor && swatch.lockedFrame.activeSelf))
		{
			secondaryColor = Flower.Color.None;
			UpdateFill();
			UpdateName();
		}
	}
	
	public void SecondarySwatchClicked(Flower.Color color)
	{
		NGUITools.PlaySound((AudioClip)Resources.Load("Sounds/Effects/PlanterMode_ColorButton", typeof(AudioClip)));
		// There is no None or same-color check here. UpdateFill keeps Next disabled when the
		// secondary is None or matches the primary.
		secondaryColor = color;
		
		UpdateFill();
		UpdateName();
	}
	
	public void NextClicked()
	{
		if(primaryColor != Flower.Color.None && secondaryColor != Flower.Color.None && primaryColor != secondaryColor)
		{
			if(flowerColorSelected != null)
			{
				flowerColorSelected(flowerGroup.GetFlowerWithColor(primaryColor, secondaryColor));
			}
		}
	}

	public void UnlockAllClicked()
	{
		StoreManager.ShowMerchandising("UnlockAll");
	}

	public void UnlockFlowersClicked()
	{
		StoreManager.ShowMerchandising("UnlockFlowers");
	}

	public void CloseClicked()
	{
	}

	void PurchaseComplete()
	{
		if(!gameObject.activeSelf)
		{
			return;
		}

		if(PlayerDataSerializer.GetPlayerData().unlockAll || PlayerDataSerializer.GetPlayerData().unlockFlowers)
		{
			// Both picks are saved because SetFlowerGroup resets them to None.
			Flower.Color p = primaryColor;
			Flower.Color s = secondaryColor;

			SetFlowerGroup(flowerGroup);

			if(p != Flower.Color.None)
			{
				for(int i = 0; i < swatches.Count; i++)
				{
					if(swatches[i].GetColor() == p)
					{
						swatches[i].SendMessage("OnClick");
					}
				}
			}

			// This runs after the primary is replayed, because that click rebuilds
			// secondarySwatches. The saved s is used even if that click cleared secondaryColor.
			if(s != Flower.Color.None)
			{
				for(int i = 0; i < secondarySwatches.Count; i++)
				{
					if(secondarySwatches[i].GetColor() == s)
					{
						secondarySwatches[i].SendMessage("OnClick");
					}
				}
			}
		}
	}
}

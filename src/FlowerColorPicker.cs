/*
 * Lets the player pick one color for a flower group. SetFlowerGroup clears the pick, turns on the
 * frame for the group's category and rebuilds a centered row of color swatches, then reports the
 * new list through swatchesLoaded. A swatch click goes to PrimarySwatchClicked, which stores the
 * color, replaces the icon under iconParent, tints primaryFill, highlights the matching swatch,
 * renames the label and enables Next. Swatches for flowers the player has not collected are locked
 * unless an unlock flag is set. From Awake to OnDestroy the picker listens for StoreManager
 * purchases; after one, while it is visible, it rebuilds the row and picks the earlier color
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlowerColorPicker : MonoBehaviour
{
	public delegate void FlowerColorSelected(Flower flower);
	public delegate void SwatchesLoaded(List<Swatch> swatches);
	public FlowerColorPicker.SwatchesLoaded swatchesLoaded;
	public FlowerColorPicker.FlowerColorSelected flowerColorSelected;
	
	public Transform swatchParent;
	public tk2dBaseSprite primaryFill;
	
	public Transform iconParent;
	
	public GameObject largeFrame;
	public GameObject specialFrame;
	
	public tk2dSlicedSprite nameSprite;
	public tk2dTextMesh nameLabel;
	public UIImageButtonTk2d nextButton;
	
	private GameObject flowerObject;
	
	private FlowerGroup flowerGroup;
	private Flower.Color primaryColor;
	private List<Swatch> swatches = new List<Swatch>();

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
		// None means no color is picked, and while it is None UpdateName shows the group's own
		// name.
		primaryColor = Flower.Color.None;
		
		UpdateFill();
		UpdateName();
		
		// This runs after UpdateFill has tinted the fill for None, so the empty picker ends with a
		// clear fill.
		primaryFill.color = Color.clear;
		
		largeFrame.SetActive(false);
		specialFrame.SetActive(false);
		nextButton.isEnabled = false;
		
		// Special groups show both frames, Large groups only the large frame, and any other
		// category shows neither.
		if(flowerGroup.category == FlowerGroup.Category.Large)
		{
			largeFrame.SetActive(true);
		}
		
		if(flowerGroup.category == FlowerGroup.Category.Special)
		{
			largeFrame.SetActive(true);
			specialFrame.SetActive(true);
		}
		
		SetColors(flowerGroup.GetPrimaryColors());
	}

	void SetColors(List<Flower.Color> colors)
	{
		bool unlockFlowers = true;

		swatches.Clear();

		for(int i = 0; i < swatchParent.childCount; i++)
		{
			// Destroy is deferred to the end of the frame, so childCount stays the same during
			// this loop and every old swatch is visited.
			GameObject.Destroy(swatchParent.GetChild(i).gameObject);
		}

		// White never gets a swatch. Remove drops only the first White entry, and it changes the
		// list that was passed in.
		if(colors.Contains(Flower.Color.White))
		{
			colors.Remove(Flower.Color.White);
		}

		float width = 82f;
		float gapSize = 4f;

		// The row is centered on x = 0 with an 86 step. With 5 colors: 5/2 = 2, start -172, then
		// -86, 0, 86, 172. With 4 colors the even branch starts at -(3*86)/2 = -129, then -43, 43,
		// 129.
		int maxSwatchesPerColumn = colors.Count / 2;
		float xPosition = -(maxSwatchesPerColumn * width + maxSwatchesPerColumn * gapSize);

		if(colors.Count % 2 == 0)
		{
			xPosition = -(((colors.Count - 1) * width + (colors.Count - 1) * gapSize) / 2f);
		}

		List<string> flowers = PlayerDataSerializer.GetPlayerData().flowers;

		// The local flag is always true, so unlock holds when either unlockAll or unlockFlowers is
		// set in the player data.
		bool unlock = PlayerDataSerializer.GetPlayerData().unlockAll || PlayerDataSerializer.GetPlayerData().unlockFlowers == unlockFlowers;

		for(int i = 0; i < colors.Count; i++)
		{
			GameObject obj = NGUITools.AddChild(swatchParent.gameObject, (GameObject)Resources.Load("Prefabs/Swatch", typeof(GameObject)));
			obj.transform.localPosition = new Vector3(xPosition, 0f, 0f);

			Swatch swatch = obj.GetComponent<Swatch>();
			swatch.SetColor(colors[i]);
			swatches.Add(swatch);

			// This holds whenever SetFlowerGroup calls here, because SetFlowerGroup has just reset
			// primaryColor.
			if(primaryColor == Flower.Color.None)
			{
				swatch.swatchClicked += PrimarySwatchClicked;

				// A swatch is locked when that color's flower in this group is missing from the
				// player's collected flower keys.
				if(!unlock && !flowers.Contains(flowerGroup.GetFlowerWithColor(colors[i]).key))
				{
					swatch.Lock();
				}
			}

			xPosition += width + gapSize;
		}
		
		if(swatchesLoaded != null)
		{
			swatchesLoaded(swatches);
		}
	}
	
	void UpdateFill()
	{
		if(flowerObject != null)
		{
			GameObject.Destroy(flowerObject);
		}
		
		Flower flower = flowerGroup.GetFlowerWithColor(primaryColor);
		
		flowerObject = flower.CreateIcon();
		flowerObject.transform.parent = iconParent;
		flowerObject.transform.localPosition = Vector3.zero;
		flowerObject.transform.localScale = Vector3.one;
		
		primaryFill.color = Flower.GetColorForFlowerColor(primaryColor);
		
		for(int i = 0; i < swatches.Count; i++)
		{
			swatches[i].Unhighlight();
			
			if(primaryColor != Flower.Color.None && swatches[i].GetColor() == primaryColor)
			{
				swatches[i].Highlight();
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
		
		string name = flowerGroup.GetFlowerWithColor(primaryColor).name;
		// Text width plus 20 of padding. For example, text 200 wide gives 220, which is over 178,
		// so the name sprite is widened to 220; at 178 or less its width is left as it is.
		float width = nameLabel.GetEstimatedMeshBoundsForString(name).size.x + 20;
		if(width > 178f)
		{
			nameSprite.dimensions = new Vector2(width, nameSprite.dimensions.y);
		}
		nameLabel.text = name;
		nameLabel.Commit();
	}

	public void PrimarySwatchClicked(Flower.Color color)
	{
		NGUITools.PlaySound((AudioClip)Resources.Load("Sounds/Effects/PlanterMode_ColorButton", typeof(AudioClip)));
		primaryColor = color;
		
		UpdateFill();
		UpdateName();
		
		nextButton.isEnabled = true;
	}

	void NextClicked()
	{
		if(flowerColorSelected != null)
		{
			flowerColorSelected(flowerGroup.GetFlowerWithColor(primaryColor));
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
		// Purchases made while the picker is hidden are ignored.
		if(!gameObject.activeSelf)
		{
			return;
		}

		if(PlayerDataSerializer.GetPlayerData().unlockAll || PlayerDataSerializer.GetPlayerData().unlockFlowers)
		{
			// The pick is saved first because SetFlowerGroup resets primaryColor to None and
			// rebuilds the swatches.
			Flower.Color p = primaryColor;

			SetFlowerGroup(flowerGroup);

			if(p != Flower.Color.None)
			{
				for(int i = 0; i < swatches.Count; i++)
				{
					if(swatches[i].GetColor() == p)
					{
						// Sends OnClick to the rebuilt swatch with the saved color, so the pick is
						// made again through that swatch.
						swatches[i].SendMessage("OnClick");
					}
				}
			}
		}
	}
}

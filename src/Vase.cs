/*
 * Shows up to transforms.Length flowers in a vase, one bloom per slot transform. AddFlower adds
 * one round to the age of every flower held, then either appends the new flower key or, when all
 * slots are full, overwrites the flower with the most rounds. After that it rebuilds every bloom
 * from FlowerDataManager. ShowWiltedFlowers hides the slots and leaves and shows one of three
 * wilted objects chosen by p.
 */
using System.Collections.Generic;
using UnityEngine;

public class Vase : MonoBehaviour
{
	public Transform[] transforms;

	public GameObject leaves;

	public GameObject[] wiltedFlowers;

	private List<string> flowers = new List<string>();

	/// <summary>
	/// Parallel to flowers: entry i is the number of AddFlower calls since flower i was added.
	/// </summary>
	private List<int> flowerRounds = new List<int>();

	public void AddFlower(string flower)
	{
		// increment rounds
		for (int i = 0; i < flowerRounds.Count; ++i)
		{
			flowerRounds[i] = flowerRounds[i] + 1;
		}
		// add flower to arrays
		if (flowers.Count >= transforms.Length)
		{
			// find oldest flower
			int oldestIndex = 0;
			// Because the comparison is a strict ">", ties go to the lowest index: rounds [2, 3,
			// 3] replace index 1.
			for (int i = 0; i < flowers.Count; ++i)
			{
				if (flowerRounds[i] > flowerRounds[oldestIndex])
				{
					oldestIndex = i;
				}
			}
			flowers[oldestIndex] = flower;
			flowerRounds[oldestIndex] = 0;
		}
		else
		{
			flowers.Add(flower);
			flowerRounds.Add(0);
		}
		UpdateFlowers();
	}

	private void UpdateFlowers()
	{
		for (int i = 0; i < transforms.Length; ++i)
		{
			for (int j = 0; j < transforms[i].childCount; ++j)
			{
				GameObject.Destroy(transforms[i].GetChild(j).gameObject);
			}
		}

		// Flower i always goes into slot i; the list never grows past transforms.Length, so every
		// index has a slot.
		for (int i = 0; i < flowers.Count; ++i)
		{
			Flower flower = FlowerDataManager.GetFlowerWithKey(flowers[i]);
			Vector3 scale = new Vector3(0.3f, 0.3f, 0.3f);
			if (flower.group.category != FlowerGroup.Category.Small)
			{
				// Flowers outside the Small category are drawn smaller than small ones.
				scale *= 0.842f;
			}
			GameObject bloom = flower.CreateBloom();
			bloom.transform.parent = transforms[i];
			bloom.transform.localPosition = Vector3.zero;
			bloom.transform.localScale = scale;
		}
	}

	public void ShowWiltedFlowers(float p)
	{
		for (int i = 0; i < transforms.Length; ++i)
		{
			transforms[i].gameObject.SetActive(false);
		}

		leaves.SetActive(false);
		if (p > 0f)
		{
			// show wilted flowers
			GameObject w = wiltedFlowers[2];
			// p = 0.2 picks [0], p = 0.5 picks [1], and p = 0.66 or more picks [2]; with p <= 0,
			// no wilted object is shown.
			if (p < .33f)
			{
				w = wiltedFlowers[0];
			}
			else if (p >= .33f && p < .66f)
			{
				w = wiltedFlowers[1];
			}
			w.SetActive(true);
		}
	}
}

/*
 * Holds one animal's settings as public fields: two prefab names, a weight, paired min/max ranges
 * and a caching flag.
 */
using UnityEngine;

public class Animal
{
	public string key;
	public string prefab;
	public string prefab2;
	public int weight;
	public float minTimeBetween;
	public float maxTimeBetween;
	public float minStayTime;
	public float maxStayTime;
	public float progressionMin;
	public float animalMin;
	public float progressionMax;
	public float animalMax;
	public bool isNotCachable;
}

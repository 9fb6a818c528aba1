/*
 * Loads animal definitions once, from a JSON text resource, into a static list and a dictionary
 * indexed by key, which the rest of the game reads through the static getters.
 */
using System.Collections.Generic;
using UnityEngine;
using Extras;

public class AnimalDataManager
{
	private static List<Animal> animals;
	private static Dictionary<string, Animal> animalDictionary;
	
	static AnimalDataManager ()
	{
		animals = new List<Animal>();
		animalDictionary = new Dictionary<string, Animal>();
		
		LoadDefinition("Definitions/AnimalDefinitions");
	}
	
	/// <summary>
	/// Calling this only makes the static constructor run, so the definitions load at the moment of
	/// that call.
	/// </summary>
	public static void Init () {}
	
	private static void LoadDefinition (string path)
	{
		TextAsset asset = Resources.Load(path) as TextAsset;
		
		animals.AddRange(Json.DeserializeList<Animal>(asset.text));
		
		for (int i = 0; i < animals.Count; i++) {
			Animal animal = animals[i];
			// When two definitions share a key, the later one in the list replaces the earlier one
			// in the dictionary.
			animalDictionary[animal.key] = animal;
		}
	}
	
	public static List<Animal> GetAllAnimals ()
	{
		return animals;
	}
	
	public static Animal GetAnimalWithKey (string key)
	{
		// A null or unknown key returns null instead of throwing.
		if (key != null && animalDictionary.ContainsKey(key))
			return animalDictionary[key];
		return null;
	}
}

/*
 * Loads every flower group and its flowers once from a JSON resource in the static constructor and
 * serves them as lists or by key. Init has an empty body; calling it only forces the static
 * constructor to run at a chosen moment.
 */
using Extras;
using System.Collections.Generic;
using UnityEngine;

public class FlowerDataManager
{
    private static List<FlowerGroup> flowerGroups = new List<FlowerGroup>();
    private static List<Flower> flowers = new List<Flower>();
    private static Dictionary<string, FlowerGroup> flowerGroupDictionary = new Dictionary<string, FlowerGroup>();
    private static Dictionary<string, Flower> flowerDictionary = new Dictionary<string, Flower>();

    static FlowerDataManager()
    {
        LoadDefinition("Definitions/FlowerDefinitions");
    }

    public static void Init()
    {
    }

    private static void LoadDefinition(string path)
    {
        TextAsset asset = Resources.Load(path) as TextAsset;
        // Groups are appended, then each is indexed, its flowers are linked back to it and
        // registered. A repeated key overwrites the earlier dictionary entry while both copies
        // stay in the lists.
        flowerGroups.AddRange(Json.DeserializeList<FlowerGroup>(asset.text));
        for (int i = 0; i < flowerGroups.Count; i++)
        {
            FlowerGroup group = flowerGroups[i];
            flowerGroupDictionary[group.key] = group;
            if (group.flowers != null)
            {
                for (int j = 0; j < group.flowers.Length; j++)
                {
                    Flower flower = group.flowers[j];
                    flower.group = group;
                    flowers.Add(flower);
                    flowerDictionary[flower.key] = flower;
                }
            }
        }
    }

    /// <summary>
    /// Returns the shared lists themselves, so a caller that changes them changes the data everyone
    /// sees.
    /// </summary>
    public static List<FlowerGroup> GetAllFlowerGroups()
    {
        return flowerGroups;
    }

    public static List<Flower> GetAllFlowers()
    {
        return flowers;
    }

    public static Flower GetFlowerWithKey(string key)
    {
        // Null or unknown keys yield null rather than throwing.
        if ((key != null) && flowerDictionary.ContainsKey(key))
        {
            return flowerDictionary[key];
        }
        return null;
    }

    public static FlowerGroup GetFlowerGroupWithKey(string key)
    {
        if ((key != null) && flowerGroupDictionary.ContainsKey(key))
        {
            return flowerGroupDictionary[key];
        }
        return null;
    }
}

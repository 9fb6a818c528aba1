/*
 * Keeps the mystery flower entries, each a price and a flower key, in a static list. The static
 * constructor fills it once from a JSON resource the first time the class is used. Init has an
 * empty body, so calling it only forces that load.
 */
using UnityEngine;
using Extras;
using System.Collections.Generic;

public class MysteryFlower
{
    public int price;
    public string flowerKey;
}

public class MysteryFlowerDataManager
{
    private static List<MysteryFlower> mysteryFlowers = new List<MysteryFlower>();

    static MysteryFlowerDataManager()
    {
        LoadDefinition("Definitions/MysteryFlowerDefinitions");
    }

    public static void Init()
    {
    }

    private static void LoadDefinition(string path)
    {
        TextAsset file_asset = Resources.Load(path) as TextAsset;

        var newItems = Json.DeserializeList<MysteryFlower>(file_asset.text);
        mysteryFlowers.AddRange(newItems);
    }

    public static List<MysteryFlower> GetAllMysteryFlowers()
    {
        return MysteryFlowerDataManager.mysteryFlowers;
    }

    public static MysteryFlower GetMysteryFlowerAtIndex(int index)
    {
        // An index at or past the end returns null instead of throwing.
        if(index >= mysteryFlowers.Count)
        {
            return null;
        }
        return MysteryFlowerDataManager.mysteryFlowers[index];
    }
}

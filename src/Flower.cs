/*
 * Describes one flower as a key, a group and up to two colours, and turns it into display names,
 * game objects and a price. The name with a group, the prefab factories and the cost all read the
 * group, so it must be assigned before they are used; the data loader sets it when it builds
 * flowers from their group. Each Create method picks a prefab path, from the group or a fixed
 * cut-stem path, and hands it to one shared helper that instantiates it and recolours its parts
 * from the two colours.
 */
using UnityEngine;

public class Flower
{
    [System.Flags]
    public enum Color
    {
        None = 0x0,
        Red = 0x1,
        Orange = 0x2,
        Yellow = 0x3,
        Green = 0x4,
        Blue = 0x5,
        Purple = 0x6,
        Pink = 0x7,
        White = 0x8
    }

    public string key;
    public FlowerGroup group;
    public Flower.Color primaryColor;
    public Flower.Color secondaryColor;

    /// <summary>
    /// Base price per colour: Orange and Purple cost 100, Green 50, Red, Yellow, Blue and Pink 25;
    /// None, White and any unlisted value fall through to 0.
    /// </summary>
    private static int GetCostForColor(Flower.Color color)
    {
        switch (color)
        {
            case Flower.Color.Red:
                return 25;
            case Flower.Color.Orange:
                return 100;
            case Flower.Color.Yellow:
                return 25;
            case Flower.Color.Green:
                return 50;
            case Flower.Color.Blue:
                return 25;
            case Flower.Color.Purple:
                return 100;
            case Flower.Color.Pink:
                return 25;
        }
        return 0;
    }

    /// <summary>
    /// Maps a colour to an opaque display RGBA; None and any unlisted value get the same opaque
    /// white as White.
    /// </summary>
    public static Color32 GetColorForFlowerColor(Flower.Color color)
    {
        switch (color)
        {
            case Flower.Color.Red:
                return new Color32(0xff, 0x0, 0x0, 0xff);
            case Flower.Color.Orange:
                return new Color32(0xff, 0x85, 0x0, 0xff);
            case Flower.Color.Yellow:
                return new Color32(0xff, 0xec, 0x0, 0xff);
            case Flower.Color.Green:
                return new Color32(0xbb, 0xff, 0x90, 0xff);
            case Flower.Color.Blue:
                return new Color32(0x0, 0xab, 0xff, 0xff);
            case Flower.Color.Purple:
                return new Color32(0xd1, 0x85, 0xff, 0xff);
            case Flower.Color.Pink:
                return new Color32(0xff, 0x6f, 0xab, 0xff);
            case Flower.Color.White:
                return new Color32(0xff, 0xff, 0xff, 0xff);
        }
        return new Color32(0xff, 0xff, 0xff, 0xff);
    }

    /// <summary>
    /// Without a group the raw key is the name. Otherwise the colour words come first, then the
    /// group name: Red primary, Yellow secondary in group "Tulip" gives "Red Yellow Tulip". With
    /// only a secondary colour the result starts with a space, and with neither it is " Tulip".
    /// </summary>
    public string name
    {
        get
        {
            if (this.group == null)
            {
                return this.key;
            }
            string colorNames = string.Empty;
            if (this.primaryColor != Flower.Color.None)
            {
                colorNames = colorNames + this.primaryColor.ToString();
            }
            if (this.secondaryColor != Flower.Color.None)
            {
                colorNames = colorNames + " " + this.secondaryColor.ToString();
            }
            return (colorNames + " " + this.group.name);
        }
    }

    public GameObject CreateIcon()
    {
        return this.CreateObjectWithPrefab(this.group.icon);
    }

    public GameObject CreateBud()
    {
        return this.CreateObjectWithPrefab(this.group.bud);
    }

    public GameObject CreateBudWithStem()
    {
        return this.CreateObjectWithPrefab(this.group.budWithStem);
    }

    public GameObject CreateBudWithStemLarge()
    {
        return this.CreateObjectWithPrefab(this.group.budWithStemLarge);
    }

    public GameObject CreateBloom()
    {
        return this.CreateObjectWithPrefab(this.group.bloom);
    }

    public GameObject CreateBloomWithStem()
    {
        return this.CreateObjectWithPrefab(this.group.bloomWithStem);
    }

    public GameObject CreateBloomWithStemLarge()
    {
        return this.CreateObjectWithPrefab(this.group.bloomWithStemLarge);
    }

    public GameObject CreateCutStem()
    {
        return this.CreateObjectWithPrefab("Prefabs/Flowers/CutStem");
    }

    private GameObject CreateObjectWithPrefab(string prefab)
    {
        // Resources.Load returns null for a path it cannot find and Instantiate then throws, so
        // every prefab path used here must exist under a Resources folder.
        GameObject flowerObject = (GameObject) Object.Instantiate(Resources.Load(prefab));
        // The group supplies tint data per colour; when it returns null, parts of that slot keep
        // the look the prefab gave them.
        ColorInfo primaryColorInfo = this.group.GetColorInfo(this.primaryColor);
        ColorInfo secondaryColorInfo = this.group.GetColorInfo(this.secondaryColor);
        // Passing true includes inactive children, so parts hidden in the prefab are recoloured
        // too.
        foreach (ColorizablePart part in flowerObject.GetComponentsInChildren<ColorizablePart>(true))
        {
            if ((primaryColorInfo != null) && (part.part == ColorInfo.Part.Primary))
            {
                // Yellow and White swap in a sprite from the shared WYRS sheet, chosen by suffix,
                // instead of tinting; every other colour is tinted.
                if (this.primaryColor == Flower.Color.Yellow)
                {
                    part.ChangeSprite("Prefabs/Flowers/WYRS", "_y", primaryColorInfo);
                }
                else if (this.primaryColor == Flower.Color.White)
                {
                    part.ChangeSprite("Prefabs/Flowers/WYRS", "_w", primaryColorInfo);
                }
                else
                {
                    part.Colorize(primaryColorInfo);
                }
            }
            // Secondary parts get the same treatment from the secondary colour; a part whose slot
            // matches neither is left as instantiated.
            if ((secondaryColorInfo != null) && (part.part == ColorInfo.Part.Secondary))
            {
                if (this.secondaryColor == Flower.Color.Yellow)
                {
                    part.ChangeSprite("Prefabs/Flowers/WYRS", "_y", secondaryColorInfo);
                }
                else if (this.secondaryColor == Flower.Color.White)
                {
                    part.ChangeSprite("Prefabs/Flowers/WYRS", "_w", secondaryColorInfo);
                }
                else
                {
                    part.Colorize(secondaryColorInfo);
                }
            }
        }
        return flowerObject;
    }

    /// <summary>
    /// Sums the two colour prices and doubles both for Large and Special groups: Orange primary
    /// with Green secondary costs 150, or 300 in a Large group.
    /// </summary>
    public int GetCost()
    {
        int primaryCost = GetCostForColor(this.primaryColor);
        int secondaryCost = GetCostForColor(this.secondaryColor);
        if ((this.group.category == FlowerGroup.Category.Large) || (this.group.category == FlowerGroup.Category.Special))
        {
            primaryCost *= 2;
            secondaryCost *= 2;
        }
        return (primaryCost + secondaryCost);
    }
}

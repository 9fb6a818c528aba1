/*
 * Measures how far the player's stock of one colour goes toward the largest demand for that colour
 * among neighbours still open to the player. Progress reads the basket amount, finds the neighbour
 * whose matching slot asks for the most flowers, and divides the amount by that count, clamped to
 * 0..1.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlowerColorRequirement
{
    /// <summary>
    /// Picks among undefeated neighbours asking for this colour in any slot; locked ones count only
    /// when the map or everything is unlocked. The one asking for the most flowers of it wins.
    /// </summary>
    private static Neighbor GetNeighborWithHighestFlowerRequirement(Flower.Color color)
    {
        bool unlockAll = true;
        bool flag2 = PlayerDataSerializer.GetPlayerData().unlockMap || (PlayerDataSerializer.GetPlayerData().unlockAll == unlockAll);
        List<Neighbor> allNeighbors = NeighborDataManager.GetAllNeighbors();
        List<string> defeatedNeighbors = PlayerDataSerializer.GetPlayerData().defeatedNeighbors;
        List<Neighbor> candidates = new List<Neighbor>();
        for (int i = 0; i < allNeighbors.Count; i++)
        {
            Neighbor item = allNeighbors[i];
            if (!defeatedNeighbors.Contains(item.key) && (flag2 || !item.locked))
            {
                // A neighbour matching in several slots is still added once, since the branches
                // are exclusive.
                if ((item.colorA == color) || (item.colorB == color))
                {
                    candidates.Add(item);
                }
                else if (item.colorC == color)
                {
                    candidates.Add(item);
                }
            }
        }
        if (candidates.Count > 0)
        {
            // Sorting ascending by requirement puts the largest last; List.Sort is unstable, so
            // which of several tied neighbours wins is not fixed.
            candidates.Sort((a, b) => GetNeighborFlowerRequirementCount(a, color).CompareTo(GetNeighborFlowerRequirementCount(b, color)));
            return candidates[candidates.Count - 1];
        }
        return null;
    }

    /// <summary>
    /// Checks slots in the order A, B, C and returns the count of the first match, so a colour
    /// listed in two slots uses the earlier slot's number; no match gives 0.
    /// </summary>
    private static int GetNeighborFlowerRequirementCount(Neighbor neighbor, Flower.Color color)
    {
        if (neighbor.colorA == color)
        {
            return neighbor.colorARequiredNumberOfFlowers;
        }
        if (neighbor.colorB == color)
        {
            return neighbor.colorBRequiredNumberOfFlowers;
        }
        if (neighbor.colorC == color)
        {
            return neighbor.colorCRequiredNumberOfFlowers;
        }
        return 0;
    }

    public static float GetFlowerRequirementProgress(Flower.Color color)
    {
        ConsolidatedBasket consolidatedBasket = PlayerDataSerializer.GetPlayerData().consolidatedBasket;
        int amount = consolidatedBasket.GetAmount(color);
        return GetFlowerRequirementProgress(color, amount);
    }

    public static float GetFlowerRequirementProgress(Flower.Color color, int amount)
    {
        Neighbor neighborWithHighestFlowerRequirement = GetNeighborWithHighestFlowerRequirement(color);
        int neighborFlowerRequirementCount = 0;
        if (neighborWithHighestFlowerRequirement != null)
        {
            neighborFlowerRequirementCount = GetNeighborFlowerRequirementCount(neighborWithHighestFlowerRequirement, color);
        }
        // With no matching neighbour or a zero requirement the divisor becomes 1, so any positive
        // amount reads as full. Otherwise amount 6 against a requirement of 8 gives 0.75, and 10
        // clamps to 1.
        if (neighborFlowerRequirementCount == 0)
        {
            neighborFlowerRequirementCount = 1;
        }
        return Mathf.Clamp01(((float) amount) / neighborFlowerRequirementCount);
    }
}

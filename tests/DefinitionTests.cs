/*
 * Checks the definition data that FlowerDataManager, NeighborDataManager, MysteryFlowerDataManager
 * and GameVariablesManager load, using only lookups and no scene. The tests check that lookups by
 * key return linked objects, that a flower's bloom shows its colours, that every flower key used
 * elsewhere resolves, and that game variables convert to the type the caller asks for.
 */
using System.Linq;

using UnityEngine;
using Xunit;

/// <summary>
/// The definition files as the data managers load them.
/// </summary>
public class DefinitionTests : GameTest
{
	[Fact]
	public void FlowersAreLinkedToTheirGroups()
	{
		// The lookup key runs the group name together ("BeardedIris"), while the display name
		// asserted below spells it with a space.
		Flower flower = FlowerDataManager.GetFlowerWithKey("Pink Blue BeardedIris");

		// Assert.Same requires the flower to hold the same group instance the group lookup
		// returns, not an equal copy.
		Assert.Same(FlowerDataManager.GetFlowerGroupWithKey("BeardedIris"), flower.group);
		Assert.Equal("Pink Blue Bearded Iris", flower.name);
		Assert.Equal(FlowerGroup.Category.Special, flower.group.category);
		Assert.Equal(100, flower.GetCost());
	}

	[Fact]
	public void FlowerPartsShowTheFlowersColours()
	{
		GameObject bloom = FlowerDataManager.GetFlowerWithKey("Purple Yellow BeardedIris").CreateBloom();
		tk2dBaseSprite petals = bloom.transform.Find("Petals").GetComponent<tk2dBaseSprite>();
		tk2dBaseSprite centre = bloom.transform.Find("Centre").GetComponent<tk2dBaseSprite>();

		// The petals take their colour as a tint on the sprite, while the centre picks a different
		// sprite.
		Assert.Equal((Color)new Color32(0xd1, 0x85, 0xff, 0xff), petals.color);
		// Yellow is not a tint: the part shows its pre-coloured "_y" sprite.
		Assert.EndsWith("_y", centre.Collection.spriteDefinitions[centre.spriteId].name);
		// The pre-coloured centre comes from a different sprite collection than the tinted petals.
		Assert.NotSame(petals.Collection, centre.Collection);
	}

	[Fact]
	public void EveryFlowerTheScriptsNameIsDefined()
	{
		// An empty array is the default, so a missing variable fails on the count of 13 rather
		// than throwing.
		string[] keys = GameVariablesManager.GetValueOrDefault(GameVariableID.Misc_FlowerPicker_HighPriorityFlowers, new string[0]);

		Assert.Equal(13, keys.Length);
		// The four starter flowers and the 13 listed keys must all resolve to a flower.
		foreach (string key in new[] { "Pink Daisy", "Blue BellFlower", "Yellow CallaLily", "Red Dahlia" }.Concat(keys))
		{
			Assert.NotNull(FlowerDataManager.GetFlowerWithKey(key));
		}
		foreach (FlowerGroup group in FlowerDataManager.GetAllFlowerGroups())
		{
			// Each group's first flower is colourless (primary colour None), as the group-named
			// cells in the picker tests rely on.
			Assert.Equal(Flower.Color.None, group.flowers[0].primaryColor);
		}
		foreach (MysteryFlower mysteryFlower in MysteryFlowerDataManager.GetAllMysteryFlowers())
		{
			Assert.NotNull(FlowerDataManager.GetFlowerWithKey(mysteryFlower.flowerKey));
		}
	}

	[Fact]
	public void NeighborHasItsConversationsAndPresetClouds()
	{
		Neighbor cave = NeighborDataManager.GetNeighborWithKey("CAVE");
		// Index 1 of the neighbour list is expected to be the MANSION.
		Neighbor mansion = NeighborDataManager.GetAllNeighbors()[1];

		// The conversation points back to the same neighbour object that owns it.
		Assert.Same(cave, cave.winConversation.neighbor);
		Assert.Equal(Message.Speaker.NEIGHBOR, cave.winConversation.messages[0].speaker);
		Assert.Equal(GameVariableID.Reward_Cave, cave.reward);
		Assert.Equal("MANSION", mansion.key);
		// The preset clouds are compared in list order, so they must come in regions A, B and C in
		// that order.
		Assert.Equal(new[] { NeighborGame.Region.A, NeighborGame.Region.B, NeighborGame.Region.C }, mansion.presetClouds.Select(p => p.region));
		Assert.Equal(12, NeighborDataManager.GetAllNeighbors().Count);
	}

	[Fact]
	public void GameVariablesAreConvertedToTheCallersType()
	{
		// The stored value 2 wins over the default 9, so the default only applies when the lookup
		// fails.
		Assert.Equal(2, GameVariablesManager.GetValueOrDefault(GameVariableID.Neighbor_LargeFlower_Damage, 9));
		Assert.Equal(2.5f, GameVariablesManager.GetValueOrDefault<float>(GameVariableID.Planter_MixSoil_Helper_Seconds, 0f));
		// This overload passes no default and still gets 0.25 as a float.
		Assert.Equal(0.25f, GameVariablesManager.GetValueOrDefault<float>(GameVariableID.Animal_Additional_Animal_Chance));
		// A value that does not convert gives the caller's default.
		Assert.Equal(4, GameVariablesManager.GetValueOrDefault(GameVariableID.Planter_MixSoil_Hint, 4));
	}
}

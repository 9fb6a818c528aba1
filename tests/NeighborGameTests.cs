/*
 * Runs NeighborGame directly, with no scene, and writes each event it raises as a short string so
 * a whole sequence of turns can be compared as one list. NewGame hooks every handler before any
 * turn, and each test then alternates AITurn and PlayerTurn calls. Preset clouds and a spawn
 * chance of 0 give a fixed board, while a chance of 1 spawns a cloud in every lane that has room.
 * The string form is region letter plus index, for example "advanced B0>1".
 */
using System.Collections.Generic;

using Xunit;

/// <summary>
/// The rules of the neighbour game: clouds advance along three lanes, flowers dissolve or push them
/// back, and the game is won when every cloud is gone and lost when one passes the last space.
/// </summary>
public class NeighborGameTests : GameTest
{
	List<string> events = new List<string>();
	List<bool> results = new List<bool>();

	NeighborGame NewGame(int spaces, int clouds, int hp, float chance, params PresetCloudSpawn[] preset)
	{
		// The cloud count, hp and chance are each passed to several of the constructor's
		// parameters, so one number sets each of them.
		NeighborGame game = new NeighborGame(spaces, clouds, clouds, hp, hp, chance, chance, chance, preset);
		game.gameOver += win => results.Add(win);
		game.cloudCreated += (region, cloud, index) => events.Add("created " + region + index + " hp" + cloud.GetHP());
		// Advances that report a null cloud are left out of the event list.
		game.cloudAdvanced += (region, cloud, from, to) => { if (cloud != null) events.Add("advanced " + region + from + ">" + to); };
		game.cloudPushedBack += (region, cloud, from, to) => events.Add("pushed " + region + from + ">" + to);
		game.cloudMerged += (region, cloud, merged) => events.Add("merged " + region + " " + merged.Count + " hp" + cloud.GetHP());
		game.cloudAttacked += (region, cloud, damage, destroyed) => events.Add("attacked " + region + " " + damage + (destroyed ? " destroyed" : ""));
		return game;
	}

	static PresetCloudSpawn Preset(NeighborGame.Region region, int hp)
	{
		return new PresetCloudSpawn { region = region, hp = hp };
	}

	[Fact]
	public void CloudsAdvanceOneSpaceEachTurn()
	{
		// No random clouds and a chance of 0, so only the preset B cloud ever appears.
		NeighborGame game = NewGame(5, 0, 0, 0f, Preset(NeighborGame.Region.B, 3));
		game.AITurn();
		game.AITurn();
		game.AITurn();

		// Three turns: turn 1 creates the cloud at 0, turn 2 moves it 0>1 and turn 3 moves it 1>2.
		Assert.Equal(new[] { "created B0 hp3", "advanced B0>1", "advanced B1>2" }, events);
		Assert.True(game.HasCloudInRegionPastIndex(NeighborGame.Region.B, 2));
	}

	[Fact]
	public void PresetCloudsSpawnOneAtATimeOnAnEmptyBoard()
	{
		// The C preset appears only after lane A's cloud is dissolved, so presets spawn one at a
		// time.
		NeighborGame game = NewGame(5, 0, 0, 0f, Preset(NeighborGame.Region.A, 1), Preset(NeighborGame.Region.C, 5));
		game.AITurn();
		game.AITurn();
		game.PlayerTurn(NeighborGame.Region.A, NeighborGame.AttackType.Dissolve, 1);
		game.AITurn();

		Assert.Equal(new[] { "created A0 hp1", "advanced A0>1", "attacked A 1 destroyed", "created C0 hp5" }, events);
	}

	[Fact]
	public void RandomCloudsSpawnUpToTheirNumber()
	{
		NeighborGame game = NewGame(5, 4, 2, 1f);
		game.AITurn();
		game.AITurn();
		game.AITurn();

		Assert.Equal(4, events.FindAll(e => e.StartsWith("created")).Count);
	}

	[Fact]
	public void DissolveDamageFallsFromTheFarEnd()
	{
		NeighborGame game = NewGame(5, 9, 3, 1f);
		game.AITurn();
		game.AITurn();
		game.AITurn();
		events.Clear();

		game.PlayerTurn(NeighborGame.Region.A | NeighborGame.Region.C, NeighborGame.AttackType.Dissolve, 3);

		// Three damage points spread over a lane's clouds from the far end: the farthest takes 3
		// and is destroyed, the next takes 2 and the nearest takes 1.
		Assert.Equal(new[] { "attacked A 3 destroyed", "attacked A 2", "attacked A 1", "attacked C 3 destroyed", "attacked C 2", "attacked C 1" }, events);
	}

	[Fact]
	public void PushBackFreezesTheLaneForOneTurn()
	{
		NeighborGame game = NewGame(5, 0, 0, 0f, Preset(NeighborGame.Region.A, 2));
		game.AITurn();
		game.AITurn();
		game.AITurn();
		game.PlayerTurn(NeighborGame.Region.A, NeighborGame.AttackType.PushBack, 1);
		events.Clear();

		game.AITurn();
		game.AITurn();

		// The push moved the cloud from 2 back to 1, the first AI turn moved nothing, and the
		// second moved it 1>2.
		Assert.Equal(new[] { "advanced A1>2" }, events);
	}

	[Fact]
	public void PushBackMergesIntoTheStrongestCloud()
	{
		NeighborGame game = NewGame(5, 6, 3, 1f);
		game.AITurn();
		game.AITurn();
		game.PlayerTurn(NeighborGame.Region.B, NeighborGame.AttackType.Dissolve, 1);
		events.Clear();

		game.PlayerTurn(NeighborGame.Region.B, NeighborGame.AttackType.PushBack, 1);

		// Both B clouds are pushed to 0 and merged into one with hp 3, so no B cloud is left past
		// index 1.
		Assert.Equal(new[] { "pushed B0>0", "pushed B1>0", "merged B 2 hp3" }, events);
		Assert.False(game.HasCloudInRegionPastIndex(NeighborGame.Region.B, 1));
	}

	[Fact]
	public void GameIsWonWhenTheLastCloudIsGone()
	{
		NeighborGame game = NewGame(5, 1, 1, 1f);
		game.AITurn();
		game.PlayerTurn(NeighborGame.Region.A | NeighborGame.Region.B | NeighborGame.Region.C, NeighborGame.AttackType.Dissolve, 1);
		game.AITurn();

		Assert.Equal(new[] { true }, results);
		// Progress reaches exactly 1 on a win.
		Assert.Equal(1f, game.GetProgress());
	}

	[Fact]
	public void GameIsLostWhenACloudPassesTheLastSpace()
	{
		// With 3 spaces the cloud is at 2 after three turns, and the fourth turn moves it past the
		// end.
		NeighborGame game = NewGame(3, 0, 0, 0f, Preset(NeighborGame.Region.C, 1));
		game.AITurn();
		game.AITurn();
		game.AITurn();
		Assert.Empty(results);

		game.AITurn();

		Assert.Equal(new[] { false }, results);
	}
}

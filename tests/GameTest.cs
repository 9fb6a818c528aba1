using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a reset engine, the scenes registered, a fresh GAME_DATA_PATH folder, and the
/// game's caches of the save, the scene data and the store emptied.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Host.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
		Scenes.RegisterAll();
		ForgetLoadedPlayerData();
		((Dictionary<string, object>)typeof(SceneDataManager).GetField("data", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		IAPManager.SetOwnedForTest();
	}

	/// <summary>The next GetPlayerData reads the save file again.</summary>
	protected static void ForgetLoadedPlayerData()
	{
		typeof(PlayerDataSerializer).GetField("playerData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}
}

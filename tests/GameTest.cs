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
		BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Static;
		typeof(PlayerDataSerializer).GetField("playerData", hidden).SetValue(null, null);
		((Dictionary<string, object>)typeof(SceneDataManager).GetField("data", hidden).GetValue(null)).Clear();
		IAPManager.SetOwnedForTest();
	}
}

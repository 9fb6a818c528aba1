using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a reset engine, the scenes registered, a fresh GAME_DATA_PATH folder, and the
/// game's caches of the save, the scene data, the store and the map popup's listeners emptied. Each
/// test ends by leaving its scene, whose OnDestroy unhooks the static events and escape handlers.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Host.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
		Scenes.RegisterAll();
		ForgetLoadedPlayerData();
		((Dictionary<string, object>)typeof(SceneDataManager).GetField("data", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		IAPManager.SetOwnedForTest();
		StoreManager.purchaseComplete = null;
		StoreManager.storeVisited = null;
		StoreManager.storeVisitFailed = null;
		MapNeighborPopup.mapNeighborPopupCreated = null;
	}

	public void Dispose()
	{
		Host.LoadScene("EmptyScene");
	}

	/// <summary>The next GetPlayerData reads the save file again.</summary>
	protected static void ForgetLoadedPlayerData()
	{
		typeof(PlayerDataSerializer).GetField("playerData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}
}

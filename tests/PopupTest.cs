using System;

using UnityEngine;

/// <summary>
/// Base of the store and popup tests: a save past the tutorial, no store listeners left by an
/// earlier test, and a main camera for popups shown without a scene. The Garden scene, once
/// opened, shows the popups as the player opens them.
/// </summary>
public abstract class PopupTest : GameTest, IDisposable
{
	protected PlayerData data;

	protected PopupTest()
	{
		StoreManager.purchaseComplete = null;
		StoreManager.storeVisited = null;
		StoreManager.storeVisitFailed = null;
		data = PlayerDataSerializer.GetPlayerData();
		data.tutorialStarted = true;
		data.tutorialFinished = true;
		new GameObject("Camera").AddComponent<Camera>();
	}

	/// <summary>Leaving the scene runs its OnDestroy, which unhooks the static events.</summary>
	public void Dispose()
	{
		Host.LoadScene("EmptyScene");
	}

	protected static void OpenGarden()
	{
		Host.LoadScene("Garden");
		Host.Frames(1);
	}

	protected static void Tap(string path)
	{
		UICamera.Tap(Host.Find(path));
	}

	protected static void Tap(Component root, string path)
	{
		UICamera.Tap(root.transform.Find(path).gameObject);
	}
}

using UnityEngine;

/// <summary>
/// Base of the store and popup tests: a save past the tutorial and a main camera for popups shown
/// without a scene. The Garden scene, once opened, shows the popups as the player opens them.
/// </summary>
public abstract class PopupTest : GameTest
{
	protected PlayerData data;

	protected PopupTest()
	{
		data = PlayerDataSerializer.GetPlayerData();
		data.tutorialStarted = true;
		data.tutorialFinished = true;
		new GameObject("Camera").AddComponent<Camera>();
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

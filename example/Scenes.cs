using UnityEngine;

/// <summary>
/// The host's scene set-ups: each registers the objects, references, positions and buttons that the
/// scene's scripts are wired to. Tests use the same set-ups.
/// </summary>
public static class Scenes
{
	public static void RegisterAll()
	{
		Host.RegisterScene("EmptyScene", () => { });
	}
}

using System;
using System.Globalization;

using UnityEngine;

/// <summary>
/// Starts the game: registers the scenes, loads the first one and answers typed commands from stdin,
/// one a line, until quit or the end of input; each command prints what the scene then shows.
/// </summary>
public static class Program
{
	const string FirstScene = "Garden";

	public static void Main()
	{
		Scenes.RegisterAll();
		Host.LoadScene(FirstScene);
		Host.Frames(1);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] args = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (args.Length == 0) continue;
			if (args[0] == "quit") break;
			try
			{
				if (!Run(args))
				{
					Console.WriteLine("unknown command: " + line);
					continue;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e);
			}
			Console.WriteLine(Host.Describe());
		}
	}

	static bool Run(string[] args)
	{
		switch (args[0])
		{
			case "show": return true;
			case "frames": Host.Frames(int.Parse(args[1])); return true;
			case "wait": Host.Seconds(float.Parse(args[1], CultureInfo.InvariantCulture)); return true;
			case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[1], true)); Host.Frames(1); return true;
			case "tap": UICamera.Tap(Find(args[1])); Host.Frames(1); return true;
			case "press": UICamera.Press(Find(args[1]), new Vector2(Number(args[2]), Number(args[3]))); Host.Frames(1); return true;
			case "drag": UICamera.Drag(new Vector2(Number(args[1]), Number(args[2]))); Host.Frames(1); return true;
			case "release": UICamera.Release(); Host.Frames(1); return true;
			default: return false;
		}
	}

	static GameObject Find(string path)
	{
		GameObject go = Host.Find(path);
		if (go == null) throw new ArgumentException("no object at " + path);
		return go;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using UnityEngine;

/// <summary>
/// Starts the game: registers the scenes, loads the first one and answers typed commands from stdin,
/// one a line, until quit or the end of input. show prints the scene (Host.Describe); every other
/// command prints what changed in it: "+ path" for what now shows, "- path" for what is gone.
/// </summary>
public static class Program
{
	const string FirstScene = "Garden";

	public static void Main()
	{
		// A fixed seed, so that typed commands meet the same animals each run.
		UnityEngine.Random.seed = 1;
		Scenes.RegisterAll();
		Host.LoadScene(FirstScene);
		Host.Frames(1);
		List<string> shown = Paths(Host.Describe());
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
			string scene = Host.Describe();
			List<string> now = Paths(scene);
			if (args[0] == "show") Console.WriteLine(scene);
			else Console.WriteLine(Changes(shown, now));
			shown = now;
		}
	}

	/// <summary>Each line of a description as the full path of its object, with its text.</summary>
	static List<string> Paths(string scene)
	{
		var paths = new List<string>();
		var stack = new List<string>();
		foreach (string line in scene.Split('\n'))
		{
			int depth = (line.Length - line.TrimStart(' ').Length) / 2;
			stack.RemoveRange(Math.Min(depth, stack.Count), stack.Count - Math.Min(depth, stack.Count));
			stack.Add(line.Trim());
			paths.Add(string.Join("/", stack));
		}
		return paths;
	}

	static string Changes(List<string> before, List<string> after)
	{
		var gone = new List<string>(before);
		var added = new List<string>();
		foreach (string p in after) if (!gone.Remove(p)) added.Add(p);
		var lines = gone.Select(p => "- " + p).Concat(added.Select(p => "+ " + p)).ToList();
		return lines.Count == 0 ? "(no change)" : string.Join("\n", lines);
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

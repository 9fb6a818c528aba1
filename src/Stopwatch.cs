using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named timers for the tutorial's steps. Starting a name again restarts it.
/// </summary>
public class Stopwatch
{
	private static Dictionary<string, float> startTimes = new Dictionary<string, float>();
	
	public static void Start(string name)
	{
		startTimes[name] = Time.time;
	}
	
	/// <summary>
	/// Seconds since the named timer started, or -1 for a name never started.
	/// </summary>
	public static float Get(string name)
	{
		float startTime;
		if(!startTimes.TryGetValue(name, out startTime))
		{
			return -1f;
		}
		return Time.time - startTime;
	}
}

using System.Collections.Generic;

/// <summary>
/// Values handed from one scene to the next (the selected neighbour, the basket taken along, ...).
/// It keeps the objects themselves, not copies, for as long as the program runs.
/// </summary>
public class SceneDataManager
{
	private static Dictionary<string, object> data = new Dictionary<string, object>();
	
	public static void Set(string key, object value)
	{
		data[key] = value;
	}
	
	/// <summary>
	/// Null when nothing is stored under the key.
	/// </summary>
	public static object Get(string key)
	{
		object value;
		data.TryGetValue(key, out value);
		return value;
	}
	
	public static bool Contains(string key)
	{
		return data.ContainsKey(key);
	}
	
	public static void Delete(string key)
	{
		data.Remove(key);
	}
}

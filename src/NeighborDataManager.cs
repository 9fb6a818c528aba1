/*
 * Loads the neighbor definitions once, from a JSON text asset, in the static constructor, then
 * serves them by index or by key.
 */
using UnityEngine;
using System.Collections.Generic;

public class NeighborDataManager
{
	private static List<Neighbor> neighbors;
	private static Dictionary<string, Neighbor> neighborDictionary;
	
	static NeighborDataManager()
	{
		neighbors = new List<Neighbor>();
		neighborDictionary = new Dictionary<string, Neighbor>();
		
		LoadDefinition("Definitions/NeighborDefinitions");
	}
	
	/// <summary>
	/// Empty; calling it only forces the static constructor, and so the loading, to run.
	/// </summary>
	public static void Init()
	{

	}

	private static void LoadDefinition(string path)
	{
		TextAsset text = Resources.Load(path) as TextAsset;
		neighbors.AddRange(Extras.Json.DeserializeList<Neighbor>(text.text));

		// A duplicate key maps to the later entry while the list keeps both. Each conversation
		// gets a back-reference to its neighbor.
		for (int i = 0; i < neighbors.Count; i++)
		{
			Neighbor neighbor = neighbors[i];
			neighborDictionary[neighbor.key] = neighbor;
			if (neighbor.conversation != null)
				neighbor.conversation.neighbor = neighbor;
			if (neighbor.failConversation != null)
				neighbor.failConversation.neighbor = neighbor;
			if (neighbor.winConversation != null)
				neighbor.winConversation.neighbor = neighbor;
		}
	}

	public static List<Neighbor> GetAllNeighbors()
	{
		return neighbors;
	}
	
	public static Neighbor GetNeighborWithIndex(int index)
	{
		if (index >= neighbors.Count)
			return null;
		
		if (index < 0)
			return null;

		return neighbors[index];
	}

	/// <summary>
	/// The null check comes first because Dictionary throws on a null key; unknown keys also return
	/// null.
	/// </summary>
	public static Neighbor GetNeighborWithKey(string key)
	{
		if (key != null && neighborDictionary.ContainsKey(key))
		{
			return neighborDictionary[key];
		}

		return null;
	}
}

/*
 * Holds tuning values loaded from a JSON resource into a static map keyed by GameVariableID and
 * returns them with a caller-supplied fallback. The static constructor loads the values on first
 * use of the class, so calling the empty Init only forces that load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using Extras;
using UnityEngine;

// This defines a key value pair for all the entries. The entries are also defined in the file
// Resources/Definitions/GameVariableDefinitions.json.
[Serializable]
public class GameVariableEntry
{
	public GameVariableID ID { get; private set; }
	public object Value { get; private set; }
}

public class GameVariablesManager
{

	private static Dictionary<GameVariableID, object> _gameVariableMap;

	// Create a static constructor to load all definitions
	static GameVariablesManager()
	{
		LoadDefinition("Definitions/GameVariableDefinitions");
	}
	
	public static void Init()
	{
	}
	
	// Loads all the game variable keys and their values from Resources/Definitions/GameVariableDefinitions.json.
	private static void LoadDefinition(string path)
	{
		TextAsset	definitionsAsset = Resources.Load(path) as TextAsset;
		List<GameVariableEntry> variables = Json.DeserializeList<GameVariableEntry>(definitionsAsset.text);
		for (int i = 0; i < variables.Count; i ++) {
			// Each pass rebuilds the map from the whole list, giving the same result as one build.
			// Duplicate IDs make ToDictionary throw, and an empty list leaves the map null.
			_gameVariableMap = variables.ToDictionary(k => k.ID, v => v.Value);
		}
	}
	
	public static object GetRawValue(GameVariableID id, object defaultValue)
	{
		object value = defaultValue;
		// With a null map, value keeps defaultValue.
		if (_gameVariableMap != null && !_gameVariableMap.TryGetValue(id, out value))
		{
			value = defaultValue;
		}
		return value;
	}
	
	public static T GetValueOrDefault<T>(GameVariableID id)
	{
		return GetValueOrDefault(id, default(T));
	}
	
	public static T GetValueOrDefault<T>(GameVariableID id, T defaultValue)
	{
		T value = defaultValue;
		try
		{
			object rawValue = null;
			if (_gameVariableMap != null && _gameVariableMap.TryGetValue(id, out rawValue))
			{
				Type valueType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
				if (valueType.IsEnum)
				{
					// Enum values are converted to the enum's underlying integer type before the
					// cast to T.
					value = (T)Convert.ChangeType(rawValue, Enum.GetUnderlyingType(valueType));
				}
				else if (rawValue is IConvertible)
				{
					value = (T)Convert.ChangeType(rawValue, valueType);
				}
				else
				{
					value = (T)rawValue;
				}
			}
		}
		catch
		{
			// Any failed conversion or cast returns the caller's default instead of throwing.
			value = defaultValue;
		}
		return value;
	}
}

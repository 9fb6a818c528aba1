// Stand-in for the Unity engine (UnityEngine): preferences, kept in a file in persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		/// <summary>Values keyed by name, each prefixed with its kind: i, f or s.</summary>
		static Dictionary<string, string> P
		{
			get
			{
				string file = FilePath;
				if (prefs == null || loadedFrom != file)
				{
					prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
					loadedFrom = file;
				}
				return prefs;
			}
		}

		internal static void Drop() { prefs = null; }

		public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s" + value); }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static bool HasKey(string key) { return P.ContainsKey(key); }
		public static void DeleteKey(string key) { P.Remove(key); Save(); }
		public static void DeleteAll() { P.Clear(); Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(P)); }

		/// <summary>
		/// Here each set or delete writes the whole file at once, whereas Unity keeps changes in
		/// memory until Save is called or the application quits.
		/// </summary>
		static void Set(string key, string value) { P[key] = value; Save(); }
		static string Get(string key, char kind) { string v; return P.TryGetValue(key, out v) && v[0] == kind ? v.Substring(1) : null; }
	}
}

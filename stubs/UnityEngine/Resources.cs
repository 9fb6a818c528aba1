// Stand-in for the Unity engine (UnityEngine): assets read from Resources/ next to the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] extensions = { ".prefab", ".json", ".txt", ".bytes", ".wav", ".ogg", ".png" };
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>The first file at path (any known extension) whose asset is of the type; null if none, as in Unity.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (string ext in extensions)
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (!File.Exists(file)) continue;
				Object asset;
				if (!cache.TryGetValue(file, out asset) || !asset)
				{
					asset = Read(file, ext);
					asset.name = Path.GetFileName(path);
					cache[file] = asset;
				}
				if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}

		static Object Read(string file, string ext)
		{
			byte[] data = File.ReadAllBytes(file);
			switch (ext)
			{
				case ".prefab": return Prefab.Build(file);
				case ".wav": return new AudioClip { length = data.Length > 44 ? (data.Length - 44f) / BitConverter.ToInt32(data, 28) : 0f };
				case ".ogg": return new AudioClip();
				case ".png": return data.Length < 24 ? new Texture2D(0, 0) : new Texture2D(data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]);
				default: return new TextAsset { data = data };
			}
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> kv in cache)
				if ((object)kv.Value == assetToUnload) { cache.Remove(kv.Key); break; }
		}

		/// <summary>
		/// The operation is already done when it is returned here, whereas Unity's unload finishes
		/// over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}

// Stand-in for the Unity engine (UnityEngine): the application (scene loading, data folder, platform, network).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return Host.InternetReachability; } }
		public static string loadedLevelName { get; internal set; }

		/// <summary>The folder named by GAME_DATA_PATH, else save/ under the current folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "save");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>Loads the scene at the end of this frame; the operation is done from then on.</summary>
		public static AsyncOperation LoadLevelAsync(string levelName) { return Host.QueueLoad(levelName); }
	}
}

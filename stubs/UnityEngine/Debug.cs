// Stand-in for the Unity engine (UnityEngine): the log, written to stderr.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { System.Console.Error.WriteLine(message); }
		public static void LogError(object message) { System.Console.Error.WriteLine("error: " + message); }
	}
}

// Stand-in for the Unity engine (UnityEngine): simulated time, advanced by the host in fixed steps.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		internal static int frame;

		public static float deltaTime { get { return Host.Step; } }
		public static float time { get { return (float)now; } }
		public static float realtimeSinceStartup { get { return (float)now; } }
	}
}

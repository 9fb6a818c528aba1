// Stand-in for the Unity engine (UnityEngine): what a coroutine can wait on.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal bool done;
		object wait;
		double until;

		internal void Step()
		{
			if (wait is Coroutine c && !c.done || wait is AsyncOperation a && !a.isDone || wait is WaitForSeconds && Time.now < until - 1e-6) return;
			if (!routine.MoveNext()) { done = true; return; }
			wait = routine.Current;
			if (wait is WaitForSeconds w) until = Time.now + w.seconds;
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): scripts with their messages, Invoke and coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, isOn, started;

		internal override void Sync()
		{
			if (Host.building > 0 || destroyed) return;
			if (!go.live) { if (isOn) Off(); return; }
			if (!awoken) { awoken = true; Host.Call(this, "Awake"); }
			bool want = on && go.live && !destroyed;
			if (want && !isOn) { isOn = true; Host.Call(this, "OnEnable"); }
			else if (!want && isOn) Off();
		}

		void Off()
		{
			isOn = false;
			Host.Call(this, "OnDisable");
		}

		internal override void Dispose()
		{
			if (isOn) Off();
			if (awoken) Host.Call(this, "OnDestroy");
		}

		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation { target = this, method = methodName, due = Time.now + time }); }
		public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => (object)i.target == this && i.method == methodName); }

		/// <summary>Runs the routine to its first yield now and on each frame after; refused on an inactive object, as in Unity.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine, frame = Time.frame };
			Host.coroutines.Add(co);
			co.Step();
			return co;
		}
	}
}

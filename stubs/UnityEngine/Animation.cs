// Stand-in for the Unity engine (UnityEngine): legacy animation by clip name; it keeps state and time and moves nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationState
	{
		public bool enabled;
		public WrapMode wrapMode;
		float start;

		/// <summary>Seconds since the clip started.</summary>
		public float time { get { return Time.time - start; } set { start = Time.time - value; } }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (states == null) states = new Dictionary<string, AnimationState>();
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}

		public void Play(string name)
		{
			AnimationState p = this[name];
			foreach (AnimationState s in states.Values) s.enabled = false;
			p.enabled = true;
			p.time = 0f;
		}

		public void PlayQueued(string name) { Play(name); }
		public void Sample() { }
	}
}

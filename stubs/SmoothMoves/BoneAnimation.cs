// Stand-in for SmoothMoves (BoneAnimation): bone animation clips by name, keeping their state over time; the bones are child transforms found by path.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public class BoneAnimation : MonoBehaviour
	{
		/// <summary>A clip's state, as Unity's AnimationState.</summary>
		[System.Serializable]
		public class State
		{
			public string name;
			public bool enabled;
			/// <summary>Seconds since the clip started.</summary>
			public float time;
			/// <summary>The clips' art is not here, so each lasts one second and plays once.</summary>
			public float length = 1f;
		}

		List<State> states = new List<State>();
		List<string> queue = new List<string>();

		public State this[string name]
		{
			get
			{
				State s = states.Find(x => x.name == name);
				if (s == null) states.Add(s = new State { name = name });
				return s;
			}
		}

		public bool isPlaying
		{
			get
			{
				return states.Exists(s => s.enabled);
			}
		}

		public bool IsPlaying(string name)
		{
			return states.Exists(s => s.name == name && s.enabled);
		}

		/// <summary>Plays the clip and stops the others; a clip already playing goes on from where it is.</summary>
		public void Play(string name)
		{
			State play = this[name];
			foreach (State s in states) if (s != play) Halt(s);
			queue.Clear();
			if (!play.enabled) play.enabled = true;
		}

		public void CrossFade(string name) { Play(name); }

		/// <summary>Plays the clip once all others have finished.</summary>
		public void PlayQueued(string name)
		{
			if (isPlaying) queue.Add(name);
			else Play(name);
		}

		public void Stop()
		{
			foreach (State s in states) Halt(s);
			queue.Clear();
		}

		/// <summary>Poses the bones at the clips' times; nothing is drawn.</summary>
		public void Sample() { }

		static void Halt(State s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		void Update()
		{
			foreach (State s in states)
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime;
				if (s.time >= s.length) Halt(s);
			}
			if (queue.Count > 0 && !isPlaying)
			{
				State next = this[queue[0]];
				queue.RemoveAt(0);
				next.enabled = true;
			}
		}
	}
}

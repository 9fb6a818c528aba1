// Stand-in for the Unity engine (UnityEngine): a particle system that keeps its state and draws nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		/// <summary>Off unless a prefab sets it, so a one-shot effect stops by itself.</summary>
		public bool loop;
		public bool enableEmission = true;
		bool playing;
		float start;

		/// <summary>True from Play until Stop, or until its duration has passed for a system that does not loop.</summary>
		public bool isPlaying { get { return playing && (loop || Time.time - start < duration); } }

		/// <summary>One particle stands for "some" while it plays and emits; none otherwise.</summary>
		public int particleCount { get { return isPlaying && enableEmission ? 1 : 0; } }

		public void Play() { playing = true; start = Time.time; }
		public void Stop() { playing = false; }
	}
}

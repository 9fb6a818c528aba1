// Stand-in for the Unity engine (UnityEngine): sound clips and sources; they keep their state and play nothing.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Length in seconds (set by the loader).</summary>
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		bool playing;
		float start;

		/// <summary>True from Play until Stop or Pause, or until the clip's length has passed for a clip that does not loop.</summary>
		public bool isPlaying { get { return playing && (loop || (clip != null && Time.time - start < clip.length)); } }

		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float delay) { playing = true; start = Time.time + delay; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
	}
}

// Stand-in for the Unity engine (UnityEngine): sound clips and sources; they play nothing.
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

		public void Play() { }
		public void PlayDelayed(float delay) { }
		public void Pause() { }
		public void Stop() { }
	}
}

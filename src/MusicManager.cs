using UnityEngine;

/// <summary>
/// Plays the looping background music and the sounds that must outlive a scene change, from one
/// object kept across scenes.
/// </summary>
public class MusicManager
{
	private static AudioSource music;
	private static AudioSource sound;
	private static string musicPath;
	
	private static void Create()
	{
		// A destroyed object compares equal to null, so the manager is made again after a reset.
		if(music == null)
		{
			GameObject go = new GameObject("MusicManager");
			Object.DontDestroyOnLoad(go);
			music = go.AddComponent<AudioSource>();
			music.loop = true;
			sound = go.AddComponent<AudioSource>();
			musicPath = null;
		}
	}
	
	/// <summary>
	/// Loops the clip at the resource path; the clip already playing goes on without a restart.
	/// </summary>
	public static void PlayMusic(string path)
	{
		Create();
		if(path == musicPath)
		{
			return;
		}
		
		musicPath = path;
		music.clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
		music.Play();
	}
	
	public static void PlaySound(AudioClip clip, float volume)
	{
		Create();
		sound.clip = clip;
		sound.volume = volume;
		sound.Play();
	}
	
	/// <summary>
	/// Sets the music's volume, 0 to 1, for fades.
	/// </summary>
	public static void SetFadeVolume(float volume)
	{
		Create();
		music.volume = volume;
	}
}

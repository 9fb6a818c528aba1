// Stand-in for NGUI (NGUITools): adding children and playing interface sounds.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Volume of interface sounds, 0 to 1.</summary>
	public static float soundVolume = 1f;

	/// <summary>Adds an empty child object under the parent.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("New Game Object");
		if (parent != null) Attach(go.transform, parent);
		return go;
	}

	/// <summary>Adds a copy of the prefab under the parent, at its origin and unit scale.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null) Attach(go.transform, parent);
		return go;
	}

	static void Attach(Transform t, GameObject parent)
	{
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localEulerAngles = Vector3.zero;
		t.localScale = Vector3.one;
	}

	/// <summary>Plays the clip once on the main camera; a null clip, no camera or no volume plays nothing.</summary>
	public static AudioSource PlaySound(AudioClip clip)
	{
		Camera cam = Camera.main;
		if (clip == null || soundVolume <= 0.01f || cam == null) return null;
		AudioSource source = cam.gameObject.GetComponent<AudioSource>();
		if (source == null) source = cam.gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = soundVolume;
		source.Play();
		return source;
	}
}

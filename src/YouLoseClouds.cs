using UnityEngine;

/// <summary>
/// The gloom clouds over a lost neighbour game, flashing one after another.
/// </summary>
public class YouLoseClouds : MonoBehaviour
{
	public YouLoseCloud[] clouds;

	public void Show ()
	{
		gameObject.SetActive (true);
		for (int i = 0; i < clouds.Length; i++) {
			clouds [i].Flash (i * 0.2f, 1f, 0.5f, 1f);
		}
	}
}

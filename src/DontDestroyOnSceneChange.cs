/*
 * Keeps this object alive across scene loads once it wakes.
 */
using UnityEngine;

public class DontDestroyOnSceneChange : MonoBehaviour
{
	void Awake()
	{
		GameObject.DontDestroyOnLoad(gameObject);
	}
}

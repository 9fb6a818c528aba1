/*
 * Repeats a pulse sound every 3 seconds while active. Each enable plays the clip after 0.4 s and
 * schedules Reenable, whose off-and-on toggle fires OnEnable again.
 */
using UnityEngine;

public class RadiatingRings : MonoBehaviour {
	private AudioSource audioSource;
	
	private void OnEnable() {
		if(audioSource == null) {
			audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.clip = (AudioClip) Resources.Load("Sounds/Effects/GUI_SlowPulse", typeof(AudioClip));
			audioSource.volume = 1f * NGUITools.soundVolume;
			audioSource.playOnAwake = false;
		}
		
		audioSource.PlayDelayed(0.4f);
	
		// Cancelling first keeps only one Reenable pending.
		CancelInvoke("Reenable");
		Invoke("Reenable", 3f);
	}
	
	private void Reenable() {
		gameObject.SetActive(false);
		gameObject.SetActive(true);
	}
}

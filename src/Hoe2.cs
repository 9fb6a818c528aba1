/*
 * Plays a hoe animation on request and uses its clip time to carry a dirt sprite. At the clip's
 * start the sprite is moved onto a named bone and shown; at 0.29 seconds it is hidden and handed
 * to dirtDettached. Each event fires once per Animate call.
 */
using UnityEngine;

public class Hoe2 : MonoBehaviour {
	public delegate void DirtAttached();
	public delegate void DirtDettached(GameObject dirt);
	public DirtAttached dirtAttached;
	public DirtDettached dirtDettached;
	
	public SmoothMoves.BoneAnimation boneAnimation;
	public GameObject dirtSprite;
	
	private Transform dirtParent;
	private bool attachedDirt;
	private bool dettachedDirt;
	private AudioSource audioSource;
	
	private void Awake() {								
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = (AudioClip)Resources.Load("Sounds/Effects/PlanterMode_Step4_TrowelDig", typeof(AudioClip));
		audioSource.volume = 1f * NGUITools.soundVolume;
		audioSource.playOnAwake = false;
		
		dirtParent = boneAnimation.gameObject.transform.FindChild("Root/Ho_Group/Dirt");
	}
	
	private void Update() {
		if (boneAnimation["Ho_Anim2"].enabled) {
			// Attach dirt
			if (boneAnimation["Ho_Anim2"].time >= 0f && !attachedDirt) {
				dirtSprite.transform.parent = dirtParent;
				dirtSprite.transform.localPosition = new Vector3(0, 0, 5);
				dirtSprite.transform.localScale = Vector3.one;
				dirtSprite.SetActive(true);
				attachedDirt = true;
				if (dirtAttached != null) {
					dirtAttached();
				}
			}
			
			// Dettach dirt
			if (boneAnimation["Ho_Anim2"].time >= 0.29f && !dettachedDirt) {
				dirtSprite.SetActive(false);
				dettachedDirt = true;
				audioSource.Stop();
				if (dirtDettached != null) {
					dirtDettached(dirtSprite);								
				}
			}
		}
	}
	
	public void Animate() {
		// Calls are ignored while any clip plays, so the flags reset only between runs; Stop then
		// Play starts the sound from the beginning.
		if (boneAnimation.isPlaying) {
			return;
		}
		
		audioSource.Stop();
		audioSource.Play();
		
		attachedDirt = false;
		dettachedDirt = false;
		
		boneAnimation.Play("Ho_Anim2");
	}
	
	/// <summary>
	/// Reads the sprite's active flag, which Update sets on attach and clears on detach.
	/// </summary>
	public bool HasDirt() {
		return dirtSprite.activeSelf;
	}
	
	public void Enable() {
		gameObject.SetActive(true);
	}
	
	public void Disable() {
		gameObject.SetActive(false);
	}
	
	public bool IsEnabled() {
		return gameObject.activeSelf;
	}
}

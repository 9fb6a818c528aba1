/*
 * Plays a digging trowel animation with a sound and moves a dirt sprite onto the trowel partway
 * through it. Animate resets two one-shot flags and starts the clip. Update then watches the clip
 * time: at 0.3 seconds the dirt sprite is attached and shown and dirtAttached fires, and at 0.83
 * seconds it is hidden, the sound stops and dirtDettached fires with it.
 */
using UnityEngine;
using SmoothMoves;

public class Trowel : MonoBehaviour {

    public delegate void DirtAttached();
    public delegate void DirtDettached(GameObject dirt);

    public DirtAttached dirtAttached;
    public DirtDettached dirtDettached;

    public BoneAnimation boneAnimation;
    public GameObject dirtSprite;

    Transform dirtParent;

    bool attachedDirt = false;
    bool dettachedDirt = false;

    AudioSource audioSource;
	void Awake () {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = (AudioClip)Resources.Load("Sounds/Effects/PlanterMode_Step4_TrowelDig", typeof(AudioClip));	
        audioSource.volume = 1.0f*NGUITools.soundVolume;
        audioSource.playOnAwake = false;

        // Needs boneAnimation assigned before Awake, since the dirt anchor is found under its bone
        // hierarchy.
        dirtParent = boneAnimation.gameObject.transform.FindChild("Root/Trowel_Group/Dirt");
	}

    private void Update() {
        if (boneAnimation["Trowel_Anim"].enabled) {    
            // The flags make each event fire at most once per play, even though Update runs every
            // frame past the threshold.
            if (boneAnimation["Trowel_Anim"].time >= 0.3f && !attachedDirt) {
                dirtSprite.transform.parent = dirtParent;
                dirtSprite.transform.localPosition = new Vector3(0, 0, -5);
                dirtSprite.transform.localScale = Vector3.one;
                dirtSprite.SetActive(true);
                attachedDirt = true;
                if (dirtAttached != null) {
                    dirtAttached.Invoke();
                }
            }
            if (boneAnimation["Trowel_Anim"].time >= 0.83f && !dettachedDirt) {
                dirtSprite.SetActive(false);
                dettachedDirt = true;
                audioSource.Stop(); 
                if (dirtDettached != null) {
                    dirtDettached.Invoke(dirtSprite);
                }
            }
        }
    }

    public void Animate() {
        // A call during playback is ignored, so the sound and flags are not reset mid-dig.
        if (boneAnimation.isPlaying) {
            return;
        }
        audioSource.Stop(); 
        audioSource.Play();
        attachedDirt = false;
        dettachedDirt = false;
        boneAnimation.Play("Trowel_Anim");
    }

    public bool HasDirt() {
        // True only between the attach and detach points of a dig, unless other code toggles the
        // sprite.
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

using UnityEngine;

/// <summary>
/// The watering step's helper animal: it waters the seedling while the step is held down.
/// </summary>
public class Dalmatian : MonoBehaviour {
	public SmoothMoves.BoneAnimation boneAnimation;
	public ParticleSystem waterParticleEmitter;

	private bool beingUsed;

	public void Animate() {
		beingUsed = true;
		boneAnimation.Play("Water");
		waterParticleEmitter.Play();
	}

	public void StopAnimating() {
		beingUsed = false;
		boneAnimation.Stop();
		waterParticleEmitter.Stop();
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

	public bool IsBeingUsed() {
		return beingUsed;
	}
}

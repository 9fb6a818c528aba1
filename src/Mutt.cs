using UnityEngine;

/// <summary>
/// The digging step's helper animal: each fling of a pile plays its "Dig" clip again.
/// </summary>
public class Mutt : MonoBehaviour {
	public SmoothMoves.BoneAnimation boneAnimation;

	public void Animate() {
		boneAnimation.Stop();
		boneAnimation.Play("Dig");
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

using UnityEngine;

/// <summary>
/// The seedling step's helper animal: each push plays its "Push" clip, during which the step sends
/// a pile of dirt over the seedling.
/// </summary>
public class Duck : MonoBehaviour {
	public SmoothMoves.BoneAnimation boneAnimation;

	/// <summary>
	/// Starts a push and returns true, or returns false while a push is still playing.
	/// </summary>
	public bool Animate() {
		if (boneAnimation.isPlaying) {
			return false;
		}
		boneAnimation.Play("Push");
		return true;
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

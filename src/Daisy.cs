using UnityEngine;

/// <summary>
/// The wipe between planter steps: the daisy scales up over the scene, fires finishedScalingUp
/// once it covers it (the controller swaps the step then), and scales down again.
/// </summary>
public class Daisy : MonoBehaviour {
	public delegate void FinishedScalingUp();
	public FinishedScalingUp finishedScalingUp;

	/// <summary>
	/// Shorter than the 0.3 s the controller blocks Next for, so a double tap cannot pass a step
	/// that was never shown.
	/// </summary>
	private const float scaleDuration = 0.25f;

	private bool animating;
	private bool scaledUp;
	private float timeElapsed;

	public void Animate() {
		animating = true;
		scaledUp = false;
		timeElapsed = 0f;
	}

	void Update() {
		if (!animating) {
			return;
		}

		timeElapsed += Time.deltaTime;
		float t = timeElapsed / scaleDuration;
		transform.localScale = Vector3.one * (t < 1f ? t : Mathf.Clamp01(2f - t));
		if (t >= 1f && !scaledUp) {
			scaledUp = true;
			if (finishedScalingUp != null) {
				finishedScalingUp();
			}
		}
		if (t >= 2f) {
			animating = false;
		}
	}

	public bool IsAnimating() {
		return animating;
	}
}

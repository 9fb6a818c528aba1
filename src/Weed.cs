using UnityEngine;

/// <summary>
/// One weed of the weeding step. Rubbing adds to its time; once pulled it lifts out and hides, and
/// stays a child of the weed parent so the step's count holds.
/// </summary>
public class Weed : MonoBehaviour {
	public BoxCollider boundsCollider;
	public WeedEffect weedEffect;

	private float time;
	private bool pulled;

	/// <summary>
	/// Adds this frame's time, times the multiplier.
	/// </summary>
	public void IncrementTime(float multiplier) {
		time += Time.deltaTime * multiplier;
	}

	public float GetTime() {
		return time;
	}

	public void AnimateEffect() {
		weedEffect.Animate();
	}

	public void Animate() {
		pulled = true;
		TweenPosition tween = TweenPosition.Begin(gameObject, 0.3f, transform.localPosition + new Vector3(0f, 60f, 0f));
		tween.onFinished.Clear();
		EventDelegate.Add(tween.onFinished, delegate {
			gameObject.SetActive(false);
		});
	}

	public bool IsEnabled() {
		return !pulled;
	}

	public Bounds GetBounds() {
		return boundsCollider.bounds;
	}
}

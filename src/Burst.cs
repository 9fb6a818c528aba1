using UnityEngine;

public class Burst : MonoBehaviour {
	public tk2dBaseSprite	glow;
	public BoxCollider		boundsCollider;
	public ParticleSystem	largeBurstEmitter;
	public Transform		start;
	public Transform		end;

	bool isAnimating;		// Are we animating?
	/// <summary>
	/// Latch flag for total: PerformBurst clears it, so only the first SetTotalIfNotSet call after
	/// each burst stores a value.
	/// </summary>
	bool totalSet;
	int total;

	public void SetAlpha(float alpha, bool animated) {
		if (animated) {
			TweenAlphaTk2d.Begin(glow.gameObject, 0.05f, alpha);
		} else {
			glow.color = new Color(1,1,1,alpha);
		}
	}

	void Awake() {
		glow.gameObject.transform.localPosition = start.localPosition;
	}

	/// <summary>
	/// Later calls are ignored until the next PerformBurst resets totalSet.
	/// </summary>
	public void SetTotalIfNotSet(int t) {
		if (!totalSet) {
			total = t;
			totalSet = true;
		}
	}

	/// <summary>
	/// Returns the last latched value even after a reset, or 0 if never set.
	/// </summary>
	public int GetPreviouslySetTotal() {
		return total;
	}

	// ------------------------------------------------------------
	// Public
	public void PerformBurst(bool playLargeBurst=false) {
		// Glow turns fully opaque at once, without a tween.
		SetAlpha(1,false);
		isAnimating = true;
		totalSet = false;

		// Particles
		if (playLargeBurst && largeBurstEmitter != null) {
			largeBurstEmitter.Play();
		}

		// Animate the glow along the path from start to end
		glow.gameObject.transform.localPosition = start.localPosition;
		TweenPosition t = TweenPosition.Begin(glow.gameObject, 0.45f, end.localPosition);
		// Clear (just in case we scripted in the editor)
		t.onFinished.Clear();
		// isAnimating stays true for the 0.45 second tween and clears only when it finishes.
		EventDelegate.Add(t.onFinished, delegate() {
			isAnimating = false;
		});
	}
	public bool IsAnimating() {
		return isAnimating;
	}
	public Bounds GetBounds() {
		// Collider bounds are the world-space axis-aligned box.
		return boundsCollider.bounds;
	}
}

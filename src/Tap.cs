using UnityEngine;

/// <summary>
/// A tutorial hint: a finger that keeps tapping. Each tap presses the finger down, holds it and
/// lifts it again; "Prefabs/Tutorial/TapWithDarkOverlay" adds a dark overlay behind it.
/// </summary>
public class Tap : MonoBehaviour
{
	public Transform finger;
	public GameObject overlay;

	private float delay;
	private float pressTime;
	private float holdTime;
	private float releaseTime;
	private float timeElapsed;
	private bool animating;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Starts tapping at once: down in pressTime, held for holdTime, up in releaseTime, over and
	/// over.
	/// </summary>
	public void Animate(float pressTime, float holdTime, float releaseTime)
	{
		Animate(0f, pressTime, holdTime, releaseTime);
	}

	/// <summary>
	/// As above, but the finger stays hidden for the first delay seconds.
	/// </summary>
	public void Animate(float delay, float pressTime, float holdTime, float releaseTime)
	{
		this.delay = delay;
		this.pressTime = pressTime;
		this.holdTime = holdTime;
		this.releaseTime = releaseTime;
		timeElapsed = 0f;
		animating = true;
		finger.localScale = delay > 0f ? Vector3.zero : Vector3.one;
	}

	private void Update()
	{
		if (!animating)
		{
			return;
		}

		timeElapsed += Time.deltaTime;
		float t = timeElapsed - delay;
		if (t < 0f)
		{
			return;
		}

		// The finger shrinks to 80% while pressed.
		t = t % (pressTime + holdTime + releaseTime);
		float down;
		if (t < pressTime)
		{
			down = t / pressTime;
		}
		else if (t < pressTime + holdTime)
		{
			down = 1f;
		}
		else
		{
			down = 1f - (t - pressTime - holdTime) / releaseTime;
		}
		finger.localScale = Vector3.one * Mathf.Lerp(1f, 0.8f, down);
	}
}

/*
 * Plays a three-stage flash: rays fade in at random staggered times, a ring scales up, then a star
 * grows and spins until it fades out. Animate starts the chain through timed Invoke calls. Update
 * drives the star from elapsed time and, at the end of its run, hides the rays and ring, fires
 * onFlash, and deactivates the whole object when the fade finishes.
 */
using UnityEngine;

public class HolyGrail : MonoBehaviour {
	public delegate void OnFlash();
	public OnFlash onFlash;

	public tk2dBaseSprite[] rays;
	public GameObject ring;
	public GameObject star;

	private bool starAnimating = false;
	private float starDuration = 0.75f;
	private float timeElapsed = 0;
	private bool finishedScalingUp = false;

	void Awake() {
		foreach (var ray in rays) {
			ray.color = new Color(1, 1, 1, 0);
		}

		ring.SetActive(false);
		star.SetActive(false);
	}

	void Update() {
		if (starAnimating) {
			// normalizedTime reaches 1 at 0.75 s. At the 1.5 threshold the star's x/y scale is
			// lerp(0,10,0.9)=9, its z scale is clamped to 1 and it has turned 405 degrees.
			float normalizedTime = timeElapsed / starDuration;
			float starScale = Mathf.Lerp(0.0f, 10.0f, normalizedTime * 0.6f);
			star.transform.localScale = new Vector3(starScale, starScale, Mathf.Clamp01(normalizedTime));

			float angle = normalizedTime * 270;
			star.transform.localEulerAngles = new Vector3(0, 0, angle);

			timeElapsed += Time.deltaTime;

			// Only the first frame past the threshold finds no TweenAlphaTk2d, because Begin adds
			// one. Later frames skip this block, so onFlash fires once while the star keeps
			// growing as it fades.
			if (normalizedTime >= 1.5f) {
				TweenAlphaTk2d alpha = star.gameObject.GetComponent<TweenAlphaTk2d>();

				if (alpha == null) {
					alpha = TweenAlphaTk2d.Begin(star, 1, 0);
					alpha.delay = 0.2f;
					alpha.onFinished.Clear();
					alpha.onFinished.Add(new EventDelegate(() => {
						gameObject.SetActive(false);
					}));

					foreach (var ray in rays) {
						ray.gameObject.SetActive(false);
					}

					// Turn off game object
					ring.SetActive(false);

					// Call OnFlash callback
					if (onFlash != null) {
						onFlash();
					}
				}
			}
		}
	}

	public void Animate() {
		// Play background sound effect
		NGUITools.PlaySound(Resources.Load("Sounds/Effects/GM_BloomAnim_SFX", typeof(AudioClip)) as AudioClip);

		// Fade in each ray
		float minimumDelay = 0f;
		float maximumDelay = 0.5f;
		float minimumDuration = 0.3f;
		float maximumDuration = 0.5f;
		float largestAlphaDuration = 0;
		foreach (var ray in rays) {
			// Choose a random time to wait before fading in the alpha for this ray
			float delay = Random.Range(minimumDelay, maximumDelay);
			float duration = Random.Range(minimumDuration, maximumDuration);

			var alpha = TweenAlphaTk2d.Begin(ray.gameObject, duration, 1.0f);
			alpha.from = 0;
			alpha.delay = delay;

			float totalTime = delay + duration;
			if (totalTime > largestAlphaDuration) {
				largestAlphaDuration = totalTime;
			}
		}

		// Animate the ring
		CancelInvoke("Animate2");
		Invoke("Animate2", largestAlphaDuration * 0.9f);
	}

	void Animate2() {
		ring.SetActive(true);
		TweenScale scale = TweenScale.Begin(ring, 0.5f, Vector3.one);
		scale.from = Vector3.zero;

		// The star appears 0.3 s after the ring, before the ring's 0.5 s scale-up has finished.
		Invoke("Animate3", 0.3f);
	}

	void Animate3() {
		star.SetActive(true);
		star.transform.localScale = Vector3.zero;
		starAnimating = true;
	}
}

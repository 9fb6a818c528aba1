/*
 * Lets the user drag a fertilizer bucket around. Pressing tilts the bucket's sprite to 60 degrees,
 * and only when that tween finishes do the pour particles and looping sound start and IsBeingUsed
 * turn true. Dragging moves the bucket by the world-space difference between successive touch
 * positions. Releasing tilts it back, stops the pouring and slides it inside the rectangle set by
 * two corner transforms. Awake creates the particle object and audio source, so it must run before
 * any press.
 */
using UnityEngine;

public class Bucket : MonoBehaviour
{
	public Transform spriteTransform;

	public BoxCollider boundsCollider;

	public Transform bottomLeftToolConstrain;

	public Transform topRightToolConstrain;

	public Transform fertilizerParticleParent;

	private GameObject fertilizerParticleObject;

	private ParticleSystem fertilizerParticleEmitter;

	private Vector2 previousScreenPosition;

	private bool beingUsed = false;

	private BoxCollider boxCollider;

	private AudioSource audioSource;

	private void Awake()
	{
		// The pour particle prefab is parented under fertilizerParticleParent at zero offset, so
		// pouring appears at that point.
		fertilizerParticleObject = (GameObject)Object.Instantiate(Resources.Load("Particles/Planter/Ferilizer_Bucket_Pour", typeof(GameObject)));
		fertilizerParticleObject.transform.parent = fertilizerParticleParent;
		fertilizerParticleObject.transform.localPosition = Vector3.zero;
		fertilizerParticleEmitter = fertilizerParticleObject.GetComponent<ParticleSystem>();
		boxCollider = base.gameObject.GetComponent<BoxCollider>();
		audioSource = base.gameObject.AddComponent<AudioSource>();
		audioSource.clip = (AudioClip)Resources.Load("Sounds/Effects/PlanterMode_Step2_FertilizerBucket", typeof(AudioClip));
		// The volume is read from NGUI's global sound volume once, here.
		audioSource.volume = 1f * NGUITools.soundVolume;
		audioSource.loop = true;
		audioSource.playOnAwake = false;
	}

	private void OnPress(bool press)
	{
		if (press)
		{
			// Drag deltas are measured from this starting point.
			previousScreenPosition = UICamera.currentTouch.pos;
			TweenRotation tween = UITweener.Begin<TweenRotation>(spriteTransform.gameObject, 0.16f);
			tween.from = spriteTransform.localEulerAngles;
			tween.to = new Vector3(0f, 0f, 60f);
			// Clearing stops callbacks from earlier presses from stacking on the reused tween.
			tween.onFinished.Clear();
			EventDelegate.Add(tween.onFinished, delegate
			{
				beingUsed = true;
				fertilizerParticleEmitter.Play();
				audioSource.Play();
			});
		}
		else
		{
			ConstrainTool();
			TweenRotation tweenRotation = UITweener.Begin<TweenRotation>(spriteTransform.gameObject, 0.16f);
			// Clearing removes the press callback, so a release before the tilt finishes does not
			// start pouring later.
			tweenRotation.onFinished.Clear();
			tweenRotation.from = spriteTransform.localEulerAngles;
			tweenRotation.to = new Vector3(0f, 0f, 0f);
			beingUsed = press;
			fertilizerParticleEmitter.Stop();
			audioSource.Pause();
		}
	}

	private void OnDrag(Vector2 delta)
	{
		if (!(UICamera.currentTouch == null))
		{
			Vector2 pos = UICamera.currentTouch.pos;
			// Both touch positions are converted to world points, and their difference is the
			// distance the bucket moves.
			Vector3 worldDelta = Camera.main.ScreenToWorldPoint(pos) - Camera.main.ScreenToWorldPoint(previousScreenPosition);
			base.gameObject.transform.localPosition += worldDelta;
			previousScreenPosition = pos;
		}
	}

	private void ConstrainTool()
	{
		float width = boxCollider.size.x;
		float height = boxCollider.size.y;
		float centerX = base.gameObject.transform.position.x;
		float centerY = base.gameObject.transform.position.y;
		// Edges are half the collider size on each side of the centre, so width 2 at x 5 gives
		// left 4 and right 6.
		float left = centerX - width / 2f;
		float right = centerX + width / 2f;
		float top = centerY + height / 2f;
		float bottom = centerY - height / 2f;
		Vector3 localPosition = base.gameObject.transform.localPosition;
		// If the left edge is past the bottom-left corner, the centre is placed half a width to
		// the right of that corner in parent-local space. The left check wins over the right
		// check.
		if (left < bottomLeftToolConstrain.position.x)
		{
			localPosition.x = base.gameObject.transform.parent.InverseTransformPoint(bottomLeftToolConstrain.position).x + width / 2f;
		}
		else if (right > topRightToolConstrain.position.x)
		{
			localPosition.x = base.gameObject.transform.parent.InverseTransformPoint(topRightToolConstrain.position).x - width / 2f;
		}
		if (bottom < bottomLeftToolConstrain.position.y)
		{
			localPosition.y = base.gameObject.transform.parent.InverseTransformPoint(bottomLeftToolConstrain.position).y + height / 2f;
		}
		else if (top > topRightToolConstrain.position.y)
		{
			localPosition.y = base.gameObject.transform.parent.InverseTransformPoint(topRightToolConstrain.position).y - height / 2f;
		}
		// Nothing moves when the bucket is already inside the bounds.
		if (!(localPosition != base.gameObject.transform.localPosition))
		{
			return;
		}
		localPosition.z = base.gameObject.transform.localPosition.z;
		// The collider is off during the 0.2 second slide so the bucket can't be grabbed
		// mid-tween, and it is turned back on when the slide finishes.
		boxCollider.enabled = false;
		TweenPosition tween = TweenPosition.Begin(base.gameObject, 0.2f, localPosition);
		tween.onFinished.Clear();
		EventDelegate.Add(tween.onFinished, delegate
		{
			boxCollider.enabled = true;
		});
	}

	public void Enable()
	{
		base.gameObject.SetActive(true);
	}

	public void Disable()
	{
		base.gameObject.SetActive(false);
	}

	public bool IsEnabled()
	{
		return base.gameObject.activeSelf;
	}

	public bool IsBeingUsed()
	{
		return beingUsed;
	}

	public Bounds GetBounds()
	{
		return boundsCollider.bounds;
	}
}

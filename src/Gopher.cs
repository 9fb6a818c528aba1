/*
 * Drives the gopher digging tool. Pressing starts a loosen-ground intro with its loop queued, a
 * dirt particle emitter and a looping sound. Dragging moves the tool by the world distance the
 * touch covered. Releasing stops these effects, plays the finish clip and eases the tool back
 * between two corner markers. WasDragged reports whether the tool moved this frame, alongside
 * IsBeingUsed and GetBounds.
 */
using UnityEngine;

public class Gopher : MonoBehaviour {

	public BoxCollider boundsCollider;
	public Transform bottomLeftToolConstrain;
	public Transform topRightToolConstrain;
	public SmoothMoves.BoneAnimation boneAnimation;
	public Transform diggingParticleParent;

	private GameObject diggingParticleObject;
	private ParticleSystem diggingParticleEmitter;

	private Vector2 previousScreenPosition;
	private bool beingUsed;
	/// <summary>
	/// Set by OnDrag and cleared in every LateUpdate, so it is true only for the rest of a frame in
	/// which a drag arrived.
	/// </summary>
	private bool wasDragged;
	private BoxCollider boxCollider;
	private AudioSource audioSource;
	
	private void Awake() {
		diggingParticleObject = NGUITools.AddChild(diggingParticleParent.gameObject, (GameObject)Resources.Load("Particles/Planter/Gopher_Digging_Dirt", typeof(GameObject)));
		diggingParticleEmitter = diggingParticleObject.GetComponent<ParticleSystem>();
		boxCollider = gameObject.GetComponent<BoxCollider>();
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = (AudioClip)Resources.Load("Sounds/Effects/PlanterMode_Step1_DirtAndGopher", typeof(AudioClip));
		audioSource.volume = 1f * NGUITools.soundVolume;
		audioSource.loop = true;
		audioSource.playOnAwake = false;
	}
	
	void LateUpdate() {
		wasDragged = false;
	}
	
	private void OnPress(bool press) {
		beingUsed = press;
		
		if (press) {
			previousScreenPosition = UICamera.currentTouch.pos;
			// Pressing again while either clip runs leaves the animation alone instead of
			// restarting the intro.
			if (!boneAnimation.IsPlaying("Loosen_Ground_Start") && !boneAnimation.IsPlaying("Loosen_Ground")) {
				boneAnimation.Play("Loosen_Ground_Start");
				boneAnimation.PlayQueued("Loosen_Ground");
			}
			
			diggingParticleEmitter.Play();
			audioSource.Play();
		} else {
			ConstrainTool();
			boneAnimation.Stop();
			boneAnimation.CrossFade("Loosen_Ground_Finish");
			diggingParticleEmitter.Stop();
			audioSource.Pause();
		}
	}
	
	private void OnDrag(Vector2 delta) {
		if (UICamera.currentTouch == null) {
			return;
		}
		
		Vector2 currentTouchScreenPosition = UICamera.currentTouch.pos;
		// The world-space difference between this touch point and the last one is added to the
		// local position; the stored point then moves on, so the next drag counts only new motion.
		Vector3 touchDelta = Camera.main.ScreenToWorldPoint(currentTouchScreenPosition) - Camera.main.ScreenToWorldPoint(previousScreenPosition);

		gameObject.transform.localPosition += touchDelta;
		previousScreenPosition = currentTouchScreenPosition;
		wasDragged = true;
	}
	
	private void ConstrainTool() {
		float toolWidth = boxCollider.size.x;
		float toolHeight = boxCollider.size.y;
		
		float toolX = gameObject.transform.position.x;
		float toolY = gameObject.transform.position.y;
		
		float toolLeft = toolX - (toolWidth/2f);
		float toolRight = toolX + (toolWidth/2f);
		float toolTop = toolY + (toolHeight/2f);
		float toolBottom = toolY - (toolHeight/2f);

		Vector3 constrainedPosition = gameObject.transform.localPosition;

		// Edges are compared in world space. A correction places the marker, converted into parent
		// space, half a width inside. Example: a right marker at parent-local x 10 with width 4
		// gives x 8, which puts the right edge on 10.
		if (toolLeft < bottomLeftToolConstrain.position.x) {
			constrainedPosition.x = gameObject.transform.parent.InverseTransformPoint(bottomLeftToolConstrain.position).x + (toolWidth/2f);
		} else if (toolRight > topRightToolConstrain.position.x) {
			constrainedPosition.x = gameObject.transform.parent.InverseTransformPoint(topRightToolConstrain.position).x - (toolWidth/2f);		
		}

		if (toolBottom < bottomLeftToolConstrain.position.y) {
			constrainedPosition.y = gameObject.transform.parent.InverseTransformPoint(bottomLeftToolConstrain.position).y + (toolHeight/2f);
		} else if (toolTop > topRightToolConstrain.position.y) {
			constrainedPosition.y = gameObject.transform.parent.InverseTransformPoint(topRightToolConstrain.position).y - (toolHeight/2f);
		}

		// Nothing happens when the tool is already inside. Otherwise the collider is off for the
		// 0.2 second ease and is re-enabled by the finish handler, whose list is cleared first
		// because Begin can reuse an existing tween.
		if (constrainedPosition != gameObject.transform.localPosition) {
			constrainedPosition.z = gameObject.transform.localPosition.z;
			boxCollider.enabled = false;
			TweenPosition posComponent = TweenPosition.Begin(gameObject, 0.2f, constrainedPosition);

			posComponent.onFinished.Clear();

			EventDelegate.Add(posComponent.onFinished, delegate {
				boxCollider.enabled = true;
			});
		}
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

	public bool WasDragged() {
		return wasDragged;
	}
	
	public Bounds GetBounds() {
		return boundsCollider.bounds;
	}
}

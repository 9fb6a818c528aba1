/*
 * Handles the draggable hoe. A press starts a looping mixing sound and records the touch point,
 * drags move the hoe by the world distance the touch travelled, and release pauses the sound and
 * eases the hoe back inside two corner markers. The soil particle emitter is not tied to the
 * press; other code starts and stops it with PlayEmitter and StopEmitter, and can read WasDragged
 * each frame.
 */
using UnityEngine;

public class Hoe : MonoBehaviour {

	public Transform bottomLeftToolConstrain;
	public Transform topRightToolConstrain;
	public Transform soilParticleParent;

	private GameObject soilParticleObject;
	private ParticleSystem soilParticleEmitter;

	private Vector2 previousScreenPosition;
	private bool wasDragged;
	private BoxCollider boxCollider;
	private AudioSource audioSource;

	private void Awake() {
		// The prefab is instantiated and parented by hand, then zeroed locally so the particles
		// sit on soilParticleParent.
		soilParticleObject = (GameObject)Instantiate(Resources.Load("Particles/Planter/HoeAndPig_MixSoil", typeof(GameObject)));
		soilParticleObject.transform.parent = soilParticleParent;
		soilParticleObject.transform.localPosition = Vector3.zero;
		soilParticleEmitter = soilParticleObject.GetComponent<ParticleSystem>();
		boxCollider = gameObject.GetComponent<BoxCollider>();
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = (AudioClip)Resources.Load("Sounds/Effects/PlanterMode_Step3_HoeMixDirt", typeof(AudioClip));
		audioSource.volume = 1f * NGUITools.soundVolume;
		audioSource.loop = true;
		audioSource.playOnAwake = false;
	}

	/// <summary>
	/// Clearing here means WasDragged reads true only after a drag event in the same frame, before
	/// this LateUpdate runs.
	/// </summary>
	void LateUpdate() {
		wasDragged = false;
	}
	
	private void OnPress(bool press) {
		if (press) {
			previousScreenPosition = UICamera.currentTouch.pos;
			audioSource.Play();
		} else {
			ConstrainTool();
			audioSource.Pause();
		}
	}

	private void OnDrag(Vector2 delta) {
		if (UICamera.currentTouch == null) {
			return;
		}
		
		Vector2 currentTouchScreenPosition = UICamera.currentTouch.pos;
		// Both screen points are converted by the main camera before subtracting, so the hoe
		// tracks the finger rather than the raw screen delta.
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

		// If both sides are out, as when the hoe is wider than the marker gap, the left test wins
		// and the left edge goes on the left marker.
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

		if (constrainedPosition != gameObject.transform.localPosition) {
			constrainedPosition.z = gameObject.transform.localPosition.z;
			boxCollider.enabled = false;
			TweenPosition posComponent = TweenPosition.Begin(gameObject, 0.2f, constrainedPosition);

			// Begin can hand back a TweenPosition already on the object, so earlier finish
			// handlers are dropped before adding the one that re-enables the collider on
			// completion.
			posComponent.onFinished.Clear();

			EventDelegate.Add(posComponent.onFinished, delegate {
				boxCollider.enabled = true;
			});
		}
	}
	
	public void PlayEmitter() {
		soilParticleEmitter.Play();
	}
	
	public void StopEmitter() {
		soilParticleEmitter.Stop();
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
	
	public bool WasDragged() {
		return wasDragged;
	}
}

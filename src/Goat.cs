/*
 * Makes a draggable fertilizing tool. While it is held, it plays a looping bone animation, a
 * fertilizer particle burst and a looping sound, and each NGUI drag moves it by the world distance
 * the touch travelled. On release the effects stop and ConstrainTool eases the tool back inside
 * the box given by two marker transforms. Other code polls IsBeingUsed and GetBounds.
 */
using UnityEngine;

public class Goat : MonoBehaviour {

	public BoxCollider boundsCollider;
	public SmoothMoves.BoneAnimation boneAnimation;
	public Transform bottomLeftToolConstrain;
	public Transform topRightToolConstrain;
	public Transform fertilizerParticleParent;
	
	private GameObject fertilizerParticleObject;
	private ParticleSystem fertilizerParticleEmitter;
	private Vector2 previousScreenPosition;
	private bool beingUsed;
	private BoxCollider boxCollider;
	private AudioSource audioSource;

	private void Awake() {
		fertilizerParticleObject = NGUITools.AddChild(fertilizerParticleParent.gameObject, (GameObject)Resources.Load("Particles/Planter/Goat_Ferilizer_Burst", typeof(GameObject)));
		fertilizerParticleEmitter = fertilizerParticleObject.GetComponent<ParticleSystem>();
		boxCollider = gameObject.GetComponent<BoxCollider>();
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = (AudioClip)Resources.Load("Sounds/Effects/PlanterMode_Step2_GoatWithFertilizer", typeof(AudioClip));
		// The volume is read here once, so later changes to NGUI's sound volume don't reach this
		// source.
		audioSource.volume = 1f * NGUITools.soundVolume;
		audioSource.loop = true;
		audioSource.playOnAwake = false;
	}
	
	private void OnPress(bool press) {
		beingUsed = press;
		if (press) {
			previousScreenPosition = UICamera.currentTouch.pos;
			// Skips restarting when the intro or the loop is already running; otherwise Start
			// plays once and the spreading loop is queued after it.
			if (!boneAnimation.IsPlaying("Start") && !boneAnimation.IsPlaying("Spreading_Dirt_Anim")) {
				boneAnimation.Play("Start");
				boneAnimation.PlayQueued("Spreading_Dirt_Anim");
			}
			fertilizerParticleEmitter.Play();
			audioSource.Play();
		} else {
			ConstrainTool();
			boneAnimation.Stop();
			boneAnimation.CrossFade("Finish");
			fertilizerParticleEmitter.Stop();
			audioSource.Pause();
		}
	}

	private void OnDrag(Vector2 delta) {
		if (UICamera.currentTouch == null) {
			return;
		}
				
		Vector2 currentTouchScreenPosition = UICamera.currentTouch.pos;
		// Converting both touch points through the main camera, rather than using the delta
		// argument, makes the tool follow the finger in world units; previousScreenPosition is
		// first set in OnPress.
		Vector3 touchDelta = Camera.main.ScreenToWorldPoint(currentTouchScreenPosition) - Camera.main.ScreenToWorldPoint(previousScreenPosition);

		gameObject.transform.localPosition += touchDelta;
		previousScreenPosition = currentTouchScreenPosition;
	}
	
	/// <summary>
	/// Worked case, with the parent at the origin and no scale: width 2, left marker at x 0 and
	/// tool at x -0.5 give a left edge of -1.5, so x becomes 0 + 1 = 1. Only one side per axis is
	/// corrected, and the left or bottom check runs first.
	/// </summary>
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
			// The collider stays off for the 0.2 second ease, so a press can't grab the tool
			// mid-tween.
			boxCollider.enabled = false;
			TweenPosition posComponent = TweenPosition.Begin(gameObject, 0.2f, constrainedPosition);

			// Begin can reuse an existing TweenPosition, so stale finish handlers are cleared
			// before adding the one that re-enables the collider.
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
	
	public Bounds GetBounds() {
		return boundsCollider.bounds;
	}
}

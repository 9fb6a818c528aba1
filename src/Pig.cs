/*
 * Draggable pig tool for mixing soil. Pressing it starts a crossfaded mix animation and a looping
 * sound, and dragging moves it by the touch's world-space movement. Releasing it tweens it back
 * inside the rectangle set by the two constraint transforms. WasDragged reports true only between
 * a drag event and that frame's LateUpdate.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Pig : MonoBehaviour
{
	public SmoothMoves.BoneAnimation boneAnimation;

	public Transform bottomLeftToolConstrain;

	public Transform topRightToolConstrain;

	public Transform soilParticleParent;

	private GameObject soilParticleObject;

	private ParticleSystem soilParticleEmitter;

	private Vector2 previousScreenPosition;

	private bool wasDragged;

	private BoxCollider boxCollider;

	private AudioSource audioSource;

	public Pig()
	{
	}

	/// <summary>
	/// Creates the soil particle object under soilParticleParent at its origin and adds a looping
	/// sound scaled by NGUI's sound volume, which waits for a press before playing.
	/// </summary>
	private void Awake()
	{
		this.soilParticleObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Particles/Planter/HoeAndPig_MixSoil", typeof(GameObject)));
		this.soilParticleObject.transform.parent = this.soilParticleParent;
		this.soilParticleObject.transform.localPosition = Vector3.zero;
		this.soilParticleEmitter = this.soilParticleObject.GetComponent<ParticleSystem>();
		this.boxCollider = base.gameObject.GetComponent<BoxCollider>();
		this.audioSource = base.gameObject.AddComponent<AudioSource>();
		this.audioSource.clip = (AudioClip)Resources.Load("Sounds/Effects/PlanterMode_Step3_PigMixDirt", typeof(AudioClip));
		this.audioSource.volume = 1f * NGUITools.soundVolume;
		this.audioSource.loop = true;
		this.audioSource.playOnAwake = false;
	}

	/// <summary>
	/// Edges come from the collider size around the transform position in world units. The left and
	/// bottom checks come first, so an oversized pig aligns to those edges. Example: width 2,
	/// centre x 0 and constraint x 0.5 give a left edge of -1, so the target x is the constraint's
	/// parent-local x plus 1.
	/// </summary>
	private void ConstrainTool()
	{
		float width = this.boxCollider.size.x;
		float height = this.boxCollider.size.y;
		float centerX = base.gameObject.transform.position.x;
		float centerY = base.gameObject.transform.position.y;
		float left = centerX - width / 2f;
		float right = centerX + width / 2f;
		float top = centerY + height / 2f;
		float bottom = centerY - height / 2f;
		Vector3 targetPosition = base.gameObject.transform.localPosition;
		if (left < this.bottomLeftToolConstrain.position.x)
		{
			targetPosition.x = base.gameObject.transform.parent.InverseTransformPoint(this.bottomLeftToolConstrain.position).x + width / 2f;
		}
		else if (right > this.topRightToolConstrain.position.x)
		{
			targetPosition.x = base.gameObject.transform.parent.InverseTransformPoint(this.topRightToolConstrain.position).x - width / 2f;
		}
		if (bottom < this.bottomLeftToolConstrain.position.y)
		{
			targetPosition.y = base.gameObject.transform.parent.InverseTransformPoint(this.bottomLeftToolConstrain.position).y + height / 2f;
		}
		else if (top > this.topRightToolConstrain.position.y)
		{
			targetPosition.y = base.gameObject.transform.parent.InverseTransformPoint(this.topRightToolConstrain.position).y - height / 2f;
		}
		// The collider stays off for the 0.2 second tween so it can't be grabbed mid-move. Old
		// onFinished callbacks are cleared before the re-enable callback is added, so they don't
		// pile up.
		if (targetPosition != base.gameObject.transform.localPosition)
		{
			targetPosition.z = base.gameObject.transform.localPosition.z;
			this.boxCollider.enabled = false;
			TweenPosition tweenPosition = TweenPosition.Begin(base.gameObject, 0.2f, targetPosition);
			tweenPosition.onFinished.Clear();
			EventDelegate.Add(tweenPosition.onFinished, () => this.boxCollider.enabled = true);
		}
	}

	public void Disable()
	{
		base.gameObject.SetActive(false);
	}

	public void Enable()
	{
		base.gameObject.SetActive(true);
	}

	public bool IsEnabled()
	{
		return base.gameObject.activeSelf;
	}

	private void LateUpdate()
	{
		// Clears the flag each frame so a drag counts only for the frame it happened in.
		this.wasDragged = false;
	}

	private void OnDrag(Vector2 delta)
	{
		if (UICamera.currentTouch == null)
		{
			return;
		}
		Vector2 touchPosition = UICamera.currentTouch.pos;
		// Both points go through the main camera, and the world difference is added straight to
		// localPosition.
		Vector3 worldDelta = Camera.main.ScreenToWorldPoint(touchPosition) - Camera.main.ScreenToWorldPoint(this.previousScreenPosition);
		base.gameObject.transform.localPosition = base.gameObject.transform.localPosition + worldDelta;
		this.previousScreenPosition = touchPosition;
		this.wasDragged = true;
	}

	private void OnPress(bool press)
	{
		if (press)
		{
			// Stores the press point so the first drag delta is measured from where the touch
			// began.
			this.previousScreenPosition = UICamera.currentTouch.pos;
			this.boneAnimation.CrossFade("Soil_Mix");
			this.audioSource.Play();
			return;
		}
		// On release, the pig is pulled back inside bounds before the animation stops and the
		// sound pauses.
		this.ConstrainTool();
		this.boneAnimation.Stop();
		this.audioSource.Pause();
	}

	public void PlayEmitter()
	{
		this.soilParticleEmitter.Play();
	}

	public void StopEmitter()
	{
		this.soilParticleEmitter.Stop();
	}

	public bool WasDragged()
	{
		return this.wasDragged;
	}
}

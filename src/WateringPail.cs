using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draggable watering pail, built like Bucket: a press tilts it and, once the tilt ends, it pours
/// until the release. The expanded plot overlay hands it the touch from the water button and sends
/// it back there after the release; the Planter's watering step drags it directly.
/// </summary>
public class WateringPail : MonoBehaviour
{
	public delegate void WateringPailReleased();
	public delegate void DoneResettingPosition();
	public WateringPailReleased wateringPailReleased;
	public DoneResettingPosition doneResettingPosition;

	public Transform spriteTransform;

	/// <summary>
	/// The water stream's colliders; a bud or seedling under any of them is watered.
	/// </summary>
	public BoxCollider[] boundsColliders;

	public ParticleSystem waterParticleEmitter;

	private Vector2 previousScreenPosition;

	private bool beingUsed = false;

	// Drag distance of each recent frame (x) with that frame's time (y), kept for half a second.
	private List<Vector2> recentMoves = new List<Vector2>();
	private float recentTime;
	private float distanceThisFrame;

	private void Update()
	{
		recentMoves.Add(new Vector2(distanceThisFrame, Time.deltaTime));
		recentTime += Time.deltaTime;
		distanceThisFrame = 0f;
		while (recentTime - recentMoves[0].y >= 0.5f)
		{
			recentTime -= recentMoves[0].y;
			recentMoves.RemoveAt(0);
		}
	}

	private void OnPress(bool press)
	{
		if (press)
		{
			previousScreenPosition = UICamera.currentTouch.pos;
			recentMoves.Clear();
			recentTime = 0f;
			TweenRotation tween = UITweener.Begin<TweenRotation>(spriteTransform.gameObject, 0.16f);
			tween.from = spriteTransform.localEulerAngles;
			tween.to = new Vector3(0f, 0f, -45f);
			tween.onFinished.Clear();
			// Pouring begins only once the pail has tilted.
			EventDelegate.Add(tween.onFinished, delegate
			{
				beingUsed = true;
				waterParticleEmitter.Play();
			});
		}
		else
		{
			TweenRotation tween = UITweener.Begin<TweenRotation>(spriteTransform.gameObject, 0.16f);
			// Clearing drops the start-pouring callback, so a release before the tilt ends never pours.
			tween.onFinished.Clear();
			tween.from = spriteTransform.localEulerAngles;
			tween.to = Vector3.zero;
			beingUsed = false;
			waterParticleEmitter.Stop();

			if (wateringPailReleased != null)
			{
				wateringPailReleased();
			}
		}
	}

	private void OnDrag(Vector2 delta)
	{
		if (UICamera.currentTouch == null)
		{
			return;
		}

		Vector2 pos = UICamera.currentTouch.pos;
		Vector3 worldDelta = Camera.main.ScreenToWorldPoint(pos) - Camera.main.ScreenToWorldPoint(previousScreenPosition);
		gameObject.transform.localPosition += worldDelta;
		distanceThisFrame += Vector2.Distance(pos, previousScreenPosition);
		previousScreenPosition = pos;
	}

	/// <summary>
	/// The screen distance the pail was dragged in about the last half second; shaking it fast
	/// waters harder.
	/// </summary>
	public float GetRecentDistanceTravelled()
	{
		float distance = distanceThisFrame;
		for (int i = 0; i < recentMoves.Count; i++)
		{
			distance += recentMoves[i].x;
		}
		return distance;
	}

	/// <summary>
	/// Eases back to the given local position in 0.2 s, then fires doneResettingPosition.
	/// </summary>
	public void GoBackToPosition(Vector3 localPosition)
	{
		TweenPosition tween = TweenPosition.Begin(gameObject, 0.2f, localPosition);
		tween.onFinished.Clear();
		EventDelegate.Add(tween.onFinished, delegate
		{
			if (doneResettingPosition != null)
			{
				doneResettingPosition();
			}
		});
	}

	public void Enable()
	{
		gameObject.SetActive(true);
	}

	public void Disable()
	{
		gameObject.SetActive(false);
	}

	public bool IsEnabled()
	{
		return gameObject.activeSelf;
	}

	public bool IsBeingUsed()
	{
		return beingUsed;
	}

	public BoxCollider[] GetBoundsColliders()
	{
		return boundsColliders;
	}
}

using UnityEngine;

/// <summary>
/// Draggable shears, built like WateringPail: the overlay hands them the touch from the cut button,
/// they cut while held and go back to the button after the release.
/// </summary>
public class Shears : MonoBehaviour
{
	public delegate void ShearsReleased();
	public delegate void DoneResettingPosition();
	public ShearsReleased shearsReleased;
	public DoneResettingPosition doneResettingPosition;

	/// <summary>
	/// The blades; a bloom under it is cut.
	/// </summary>
	public BoxCollider boundsCollider;

	private Vector2 previousScreenPosition;

	private bool beingUsed = false;

	private void OnPress(bool press)
	{
		beingUsed = press;

		if (press)
		{
			previousScreenPosition = UICamera.currentTouch.pos;
		}
		else if (shearsReleased != null)
		{
			shearsReleased();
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
		previousScreenPosition = pos;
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

	public bool IsBeingUsed()
	{
		return beingUsed;
	}

	public Bounds GetBounds()
	{
		return boundsCollider.bounds;
	}
}

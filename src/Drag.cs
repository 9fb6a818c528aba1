using UnityEngine;

/// <summary>
/// A tutorial hint: a finger dragging from a basket slot to a lane, over and over (or once), after
/// a delay.
/// </summary>
public class Drag : MonoBehaviour
{
	public Transform finger;
	public Transform from;
	public Transform to;

	private const float DragTime = 1f;
	private const float PauseTime = 0.5f;

	private float delay;
	private bool once;
	private float timeElapsed;
	private bool animating;

	public void Show (float _delay, bool _once)
	{
		delay = _delay;
		once = _once;
		timeElapsed = 0f;
		animating = true;
		finger.gameObject.SetActive (false);
	}

	public void Stop ()
	{
		animating = false;
		finger.gameObject.SetActive (false);
	}

	private void Update ()
	{
		if (!animating) {
			return;
		}

		timeElapsed += Time.deltaTime;
		float t = timeElapsed - delay;
		if (t < 0f) {
			return;
		}
		if (once && t >= DragTime) {
			Stop ();
			return;
		}

		// The finger slides for DragTime, then rests at the lane for PauseTime before starting over.
		t = Mathf.Clamp01 ((t % (DragTime + PauseTime)) / DragTime);
		finger.gameObject.SetActive (true);
		finger.position = Vector3.Lerp (from.position, to.position, t);
	}
}

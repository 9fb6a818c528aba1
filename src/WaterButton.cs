/*
 * Tool button whose watering pail rocks back and forth between 0 and -25 degrees on z while Idle
 * or Active, and stops when Inactive; only Idle leaves the button enabled.
 */
using UnityEngine;

public class WaterButton : ExpandedPlotButton
{
	public Transform wateringPail;

	private TweenRotation tween;

	private void Animate()
	{
		if (tween == null)
		{
			// The tween is created on the first call only and is then re-enabled or disabled.
			tween = UITweener.Begin<TweenRotation>(wateringPail.gameObject, 3.6f);
			tween.from = new Vector3(0, 0, 0);
			tween.to = new Vector3(0, 0, -25.0f);
			tween.method = UITweener.Method.EaseInOut;
			tween.style = UITweener.Style.PingPong;
		}
		tween.enabled = true;
	}

	private void PauseAnimation()
	{
		if (tween != null)
		{
			tween.enabled = false;
		}
	}

	public override void Idle()
	{
		Undim();
		Animate();
		isEnabled = true;
	}

	public override void Active()
	{
		Undim();
		Animate();
		isEnabled = false;
	}

	public override void Inactive()
	{
		Dim();
		PauseAnimation();
		isEnabled = false;
	}
}

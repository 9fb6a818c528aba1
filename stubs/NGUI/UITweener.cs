// Stand-in for NGUI (UITweener): the base of the tweens, moving a value over the frames with easing and style.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	/// <summary>Kept for the callers; the stand-in eases linearly under the method.</summary>
	public AnimationCurve animationCurve;
	public float delay = 0f;
	public float duration = 1f;
	/// <summary>Run each time a Once tween reaches its end; kept until cleared.</summary>
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool started;
	float wait;
	float factor;
	bool forward = true;

	/// <summary>Adds or reuses the tween on the object and starts it from the beginning, once, over the duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.started = false;
		comp.duration = duration;
		comp.factor = 0f;
		comp.forward = true;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	/// <summary>A zero duration sets the end value at once; the Begin forms call it once from and to are set.</summary>
	protected void Finish()
	{
		if (duration <= 0f)
		{
			Sample(1f);
			enabled = false;
		}
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		this.forward = forward;
		enabled = true;
		Update();
	}

	protected void OnDisable()
	{
		// The delay counts again on the next play.
		started = false;
	}

	protected void Update()
	{
		float delta = Time.deltaTime;
		if (!started)
		{
			started = true;
			wait = delay;
		}
		if (wait > 0f)
		{
			wait -= delta;
			if (wait > 0f) return;
		}

		float step = duration > 0f ? delta / duration : 1000f;
		factor += forward ? step : -step;

		if (style == Style.Loop)
		{
			if (factor > 1f) factor -= Mathf.Floor(factor);
		}
		else if (style == Style.PingPong)
		{
			if (factor > 1f)
			{
				factor = 1f - (factor - Mathf.Floor(factor));
				forward = !forward;
			}
			else if (factor < 0f)
			{
				factor = -factor;
				factor -= Mathf.Floor(factor);
				forward = !forward;
			}
		}

		if (style == Style.Once && (duration == 0f || factor > 1f || factor < 0f))
		{
			factor = Mathf.Clamp01(factor);
			Sample(factor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else Sample(factor);
	}

	void Sample(float f)
	{
		float val = Mathf.Clamp01(f);
		if (method == Method.EaseIn) val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		else if (method == Method.EaseOut) val = Mathf.Sin(0.5f * Mathf.PI * val);
		else if (method == Method.EaseInOut) val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
		OnUpdate(val);
	}

	/// <summary>Sets the tweened value at the eased factor (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float f);
}

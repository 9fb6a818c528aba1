// Stand-in for NGUI (TweenPosition, TweenScale, TweenRotation, TweenColor).
using UnityEngine;

/// <summary>Tweens the local position.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float f) { transform.localPosition = from * (1f - f) + to * f; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.Finish();
		return comp;
	}
}

/// <summary>Tweens the local scale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float f) { transform.localScale = from * (1f - f) + to * f; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.Finish();
		return comp;
	}
}

/// <summary>Tweens the local rotation, as Euler angles in degrees.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from, to;

	/// <summary>
	/// Lerps Euler angles in this stub, unlike NGUI, which slerps rotations: 350 to 10 degrees
	/// swings back through 180.
	/// </summary>
	protected override void OnUpdate(float f) { transform.localEulerAngles = from * (1f - f) + to * f; }
}

/// <summary>Tweens the colour of the object's renderer material ("_Color").</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	Color current = Color.white;

	Color value
	{
		get { return current; }
		set { current = value; Renderer r = GetComponent<Renderer>(); if (r != null) r.material.SetColor("_Color", value); }
	}

	protected override void OnUpdate(float f) { value = Color.Lerp(from, to, f); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		// Starts from this stub's last set colour (white at first); NGUI reads the material's.
		comp.from = comp.value;
		comp.to = color;
		comp.Finish();
		return comp;
	}
}

// Stand-in for NGUI (TweenPosition, TweenScale, TweenRotation, TweenColor) and the project's tk2d tweens (TweenColorTk2d, TweenAlphaTk2d).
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
		comp.from = comp.value;
		comp.to = color;
		comp.Finish();
		return comp;
	}
}

/// <summary>Tweens the colour of the object's 2D Toolkit sprite.</summary>
public class TweenColorTk2d : UITweener
{
	public Color from = Color.white, to = Color.white;

	protected override void OnUpdate(float f)
	{
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		if (sprite != null) sprite.color = Color.Lerp(from, to, f);
	}

	public static TweenColorTk2d Begin(GameObject go, float duration, Color color)
	{
		TweenColorTk2d comp = Begin<TweenColorTk2d>(go, duration);
		tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
		comp.from = sprite != null ? sprite.color : color;
		comp.to = color;
		comp.Finish();
		return comp;
	}
}

/// <summary>Tweens the alpha of the object's 2D Toolkit sprite.</summary>
public class TweenAlphaTk2d : UITweener
{
	public float from = 1f, to = 1f;

	protected override void OnUpdate(float f)
	{
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		if (sprite == null) return;
		Color c = sprite.color;
		c.a = Mathf.Lerp(from, to, f);
		sprite.color = c;
	}

	public static TweenAlphaTk2d Begin(GameObject go, float duration, float alpha)
	{
		TweenAlphaTk2d comp = Begin<TweenAlphaTk2d>(go, duration);
		tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
		comp.from = sprite != null ? sprite.color.a : alpha;
		comp.to = alpha;
		comp.Finish();
		return comp;
	}
}

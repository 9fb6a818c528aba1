/*
 * Fades a 2D Toolkit sprite's alpha, keeping its colour, as the tween base feeds OnUpdate an eased
 * factor from 0 to 1.
 */
using UnityEngine;

/// <summary>
/// Tweens the alpha of the object's 2D Toolkit sprite.
/// </summary>
public class TweenAlphaTk2d : UITweener
{
	public float from = 1f;
	public float to = 1f;
	
	protected override void OnUpdate(float f)
	{
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		if(sprite == null)
		{
			return;
		}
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
		// A zero or negative duration sets the target alpha at once.
		comp.Finish();
		return comp;
	}
}

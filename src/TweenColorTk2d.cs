/*
 * Blends a 2D Toolkit sprite's whole colour, alpha included, as the tween base feeds OnUpdate an
 * eased factor from 0 to 1.
 */
using UnityEngine;

/// <summary>
/// Tweens the colour of the object's 2D Toolkit sprite.
/// </summary>
public class TweenColorTk2d : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	
	protected override void OnUpdate(float f)
	{
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		if(sprite != null)
		{
			sprite.color = Color.Lerp(from, to, f);
		}
	}
	
	public static TweenColorTk2d Begin(GameObject go, float duration, Color color)
	{
		TweenColorTk2d comp = Begin<TweenColorTk2d>(go, duration);
		tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
		// Starting from the present colour lets a new tween pick up where an earlier one stopped.
		comp.from = sprite != null ? sprite.color : color;
		comp.to = color;
		comp.Finish();
		return comp;
	}
}

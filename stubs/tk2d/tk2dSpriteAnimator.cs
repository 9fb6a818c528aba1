// Stand-in for 2D Toolkit (tk2dSpriteAnimator, tk2dSpriteAnimationClip): sprite frame animation; it keeps the clip and draws nothing.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>The clip playing, null before Play.</summary>
	public tk2dSpriteAnimationClip CurrentClip { get; private set; }

	/// <summary>The sprite on this object.</summary>
	public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }

	/// <summary>Plays the default clip: the art is not here, so 30 frames at 30 fps.</summary>
	public void Play() { CurrentClip = new tk2dSpriteAnimationClip(); }
}

public class tk2dSpriteAnimationClip
{
	public float fps = 30f;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[30];
}

public class tk2dSpriteAnimationFrame
{
}

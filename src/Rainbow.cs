using UnityEngine;

/// <summary>
/// The rainbow over a won neighbour game, growing in when animated.
/// </summary>
public class Rainbow : MonoBehaviour
{
	public void Show ()
	{
		gameObject.SetActive (true);
	}

	public void Animate ()
	{
		transform.localScale = Vector3.zero;
		TweenScale.Begin (gameObject, 1f, Vector3.one).method = UITweener.Method.EaseOut;
	}
}

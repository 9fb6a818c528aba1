/*
 * On each enable, sets the sprite to half alpha, then ping-pongs it to full alpha in one-second
 * legs.
 */
using UnityEngine;

public class HouseGlow : MonoBehaviour {

	private void OnEnable() {
		gameObject.GetComponent<tk2dBaseSprite>().color = new Color(1f, 1f, 1f, 0.5f);
		TweenAlphaTk2d tween = TweenAlphaTk2d.Begin(gameObject, 1f, 1f);
		tween.method = UITweener.Method.EaseInOut;
		tween.style = UITweener.Style.PingPong;
	}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Counts a coin display up by a reward that is already added, in about twenty frames, then
/// removes its own object. Each count-up holds back only its own amount, so several can run at once.
/// </summary>
public class CoinCountUp : MonoBehaviour
{
	public IEnumerator CountUp (int amount, CoinDisplay display)
	{
		display.heldCoins += amount;
		int left = amount;
		while (left > 0) {
			yield return null;
			int step = Mathf.Min(left, Mathf.Max(1, amount / 20));
			left -= step;
			display.heldCoins -= step;
		}
		Destroy(gameObject);
	}
}

/*
 * Spawns a "+N" text at a world point under the given parent, tweens it 100 units up over duration
 * while Update fades it out, and destroys it when duration ends.
 */
using UnityEngine;

/// <summary>
/// The "+N" that rises from a tapped animal, fades out and then removes itself.
/// </summary>
public class CoinFadeOut : MonoBehaviour
{
	private const float duration = 1f;
	
	private tk2dTextMesh label;
	private float time;
	
	public static void Begin (Transform parent, int amount, Vector3 worldPosition)
	{
		GameObject go = new GameObject("CoinFadeOut");
		go.transform.parent = parent;
		go.transform.position = worldPosition;
		CoinFadeOut fadeOut = go.AddComponent<CoinFadeOut>();
		fadeOut.label = go.AddComponent<tk2dTextMesh>();
		fadeOut.label.text = "+" + amount;
		fadeOut.label.Commit();
		// The parent is set first, so the rise is measured in the parent's local space.
		TweenPosition.Begin(go, duration, go.transform.localPosition + new Vector3(0f, 100f, 0f));
		Destroy(go, duration);
	}
	
	void Update ()
	{
		time += Time.deltaTime;
		// Alpha falls linearly, e.g. 0.25 s in gives 0.75, reaching 0 as Destroy fires.
		label.color = new Color(1f, 1f, 1f, 1f - time / duration);
		label.Commit();
	}
}

using UnityEngine;

/// <summary>
/// A short message over the neighbour game ("Oops - wrong color."), which hides itself after the
/// time it is shown for.
/// </summary>
public class MessageDisplay : MonoBehaviour
{
	public tk2dTextMesh label;

	public void Show (string text, float seconds)
	{
		gameObject.SetActive (true);
		label.text = text;
		CancelInvoke ("Hide");
		Invoke ("Hide", seconds);
	}

	public void Hide ()
	{
		CancelInvoke ("Hide");
		gameObject.SetActive (false);
	}
}

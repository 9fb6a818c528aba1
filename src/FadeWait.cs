/*
 * Component whose done flag, once set, ends FadeOverlay's post-load wait.
 */
using UnityEngine;

public class FadeWait : MonoBehaviour
{
	public bool done;

	public bool ShouldWait()
	{
		return !done;
	}
}

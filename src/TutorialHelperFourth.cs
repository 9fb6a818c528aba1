using UnityEngine;

/// <summary>
/// The Neighbor scene's other tutorial helper: no step of the tutorial runs here besides
/// TutorialHelperEighth's, so it has no behaviour of its own.
/// </summary>
public class TutorialHelperFourth : MonoBehaviour
{
	public void Init ()
	{
	}

	public void PostStart ()
	{
	}
}

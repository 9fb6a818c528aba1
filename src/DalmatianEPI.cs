using UnityEngine;

/// <summary>
/// The paid watering helper of the expanded plot overlay. While it is shown it is at work, and the
/// plot waters every bud each frame.
/// </summary>
public class DalmatianEPI : MonoBehaviour
{
	public void Enable()
	{
		gameObject.SetActive(true);
	}

	public void Disable()
	{
		gameObject.SetActive(false);
	}

	public bool IsEnabled()
	{
		return gameObject.activeSelf;
	}

	public bool IsBeingUsed()
	{
		return IsEnabled();
	}
}

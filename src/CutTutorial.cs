using UnityEngine;

/// <summary>
/// The expanded plot overlay's cutting lesson: a dark layer over the overlay, a message to tap and
/// drag the shears, a tap on the cut button and, once every bloom is cut, a tap on the close button.
/// </summary>
public class CutTutorial : MonoBehaviour
{
	public GameObject tapAndDragMessage;
	public Tap dragCutterTap;
	public Tap closeTap;

	public void Enable()
	{
		gameObject.SetActive(true);
		tapAndDragMessage.SetActive(false);
		dragCutterTap.gameObject.SetActive(false);
		closeTap.gameObject.SetActive(false);
	}

	public bool IsEnabled()
	{
		return gameObject.activeSelf;
	}

	/// <summary>
	/// Moves the object to the given depth from the dark layer, keeping its x and y: negative values
	/// bring it in front of the layer, positive ones put it behind.
	/// </summary>
	public void SendToFront(GameObject target, int z)
	{
		Vector3 position = target.transform.position;
		position.z = gameObject.transform.position.z + z;
		target.transform.position = position;
	}

	public void ShowTapAndDragMessage()
	{
		tapAndDragMessage.SetActive(true);
		ShowDragCutter();
	}

	public void ShowDragCutter()
	{
		dragCutterTap.Show();
		dragCutterTap.Animate(0.5f, 0.1f, 0.6f);
	}

	public void HideDragCutter()
	{
		dragCutterTap.gameObject.SetActive(false);
	}

	/// <summary>
	/// The shears were picked up, so the message has done its job.
	/// </summary>
	public void ShearsUsed()
	{
		tapAndDragMessage.SetActive(false);
	}

	public void ShowTapClose()
	{
		closeTap.Show();
		closeTap.Animate(0.5f, 0.1f, 0.6f);
	}
}

using UnityEngine;

/// <summary>
/// The dialog after a won neighbour game; its close button fires dialogClosed.
/// </summary>
public class YouWinDialog : MonoBehaviour
{
	public delegate void DialogClosed ();

	public DialogClosed dialogClosed;
	public tk2dTextMesh nameLabel;

	public void SetNeighbor (Neighbor neighbor)
	{
		nameLabel.text = neighbor.name;
	}

	public void Show ()
	{
		gameObject.SetActive (true);
	}

	public void CloseClicked ()
	{
		gameObject.SetActive (false);
		if (dialogClosed != null) {
			dialogClosed ();
		}
	}
}

using UnityEngine;

/// <summary>
/// The dialog after a lost neighbour game; its buttons (play again, go home) call the game
/// controller.
/// </summary>
public class YouLoseDialog : MonoBehaviour
{
	public tk2dTextMesh nameLabel;

	public void SetNeighbor (Neighbor neighbor)
	{
		nameLabel.text = neighbor.name;
	}

	public void Show ()
	{
		gameObject.SetActive (true);
	}
}

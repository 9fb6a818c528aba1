using UnityEngine;

/// <summary>
/// Asks whether to leave the neighbour game; its yes and no buttons answer through onClose.
/// </summary>
public class ConfirmExitPopup : MonoBehaviour
{
	public delegate void OnClose (bool yes);

	public OnClose onClose;

	public void Show ()
	{
		gameObject.SetActive (true);
	}

	public void Hide ()
	{
		gameObject.SetActive (false);
	}

	public void YesClicked ()
	{
		onClose (true);
	}

	public void NoClicked ()
	{
		onClose (false);
	}
}

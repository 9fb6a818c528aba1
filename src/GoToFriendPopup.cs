/*
 * Shows or hides a popup by toggling its object and forwards Yes and No to optional callbacks;
 * only No also hides it.
 */
using UnityEngine;

public class GoToFriendPopup : MonoBehaviour {

	public delegate void NoClicked();
	public delegate void YesClicked();
	public YesClicked yesClicked;
	public NoClicked noClicked;
	
	public void Show() {
		gameObject.SetActive(true);
	}
	
	public void Hide() {
		gameObject.SetActive(false);
	}
	
	public void Yes() {
		if (yesClicked != null) {
			yesClicked();
		} 
	}
	
	public void No() {
		Hide();
		if (noClicked != null) {
			noClicked();
		} 
	}
}

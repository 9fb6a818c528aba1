/*
 * Shows a closable popup. Show instantiates the prefab from Resources under the main camera,
 * shifted 10 on z. While alive, the popup stays registered with EscapeKeyListener, so Escape or
 * the close button destroys it.
 */
using UnityEngine;

public class PurchasesRestoredPopup : MonoBehaviour, EscapeKeyHandler {
	public static PurchasesRestoredPopup Show() {
		GameObject popup = NGUITools.AddChild(Camera.main.gameObject, (GameObject) Resources.Load("Prefabs/PurchasesRestoredPopup"));
		popup.transform.localPosition += new Vector3(0f, 0f, 10f);
		return popup.GetComponent<PurchasesRestoredPopup>();
	}
	
	private void Awake() {
		EscapeKeyListener.Add(this);
	}
	private void OnDestroy() {
		EscapeKeyListener.Remove(this);
	}
	
	private void Hide() {
		Destroy(gameObject);
	}
	
	public void CloseClicked() {
		Hide();
	}
	
	public bool EscapeKeyPressed() {
		Hide();
		return true;
	}
}

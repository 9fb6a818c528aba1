/*
 * Show loads the prefab, parents it to the main camera with NGUITools.AddChild, moves it 50 units
 * further along z and sets its message from a reason key. While the popup exists it is registered
 * with EscapeKeyListener. The market button, the close button and the back key each destroy the
 * object, and OnDestroy then unregisters it.
 */
using UnityEngine;

/// <summary>
/// "Not enough coins" popup (Prefabs/InsufficientCoinsPopup), shown under the main camera with a
/// message for what the player could not pay for. Its buttons lead to the market or close it.
/// </summary>
public class InsufficientCoinsPopup : MonoBehaviour, EscapeKeyHandler
{
	public tk2dTextMesh messageLabel;

	public static void Show(string reason)
	{
		GameObject popup = NGUITools.AddChild(Camera.main.gameObject, (GameObject)Resources.Load("Prefabs/InsufficientCoinsPopup"));
		// Added to the local position the prefab arrives with, not set in its place.
		popup.transform.localPosition += new Vector3(0f, 0f, 50f);
		popup.GetComponent<InsufficientCoinsPopup>().SetReason(reason);
	}

	private void Awake()
	{
		EscapeKeyListener.Add(this);
	}

	private void OnDestroy()
	{
		EscapeKeyListener.Remove(this);
	}

	private void SetReason(string reason)
	{
		// A null or unknown reason keeps this general text.
		string text = "You need more coins.";
		switch (reason)
		{
		case "CantAffordPlant":
			text = "You need more coins to buy this seedling.";
			break;
		case "CantAffordSkip":
			text = "You need more coins to skip this step.";
			break;
		case "CantAffordHelperAnimal":
			text = "You need more coins for this helper.";
			break;
		case "CantAffordHelperEPI":
			text = "You need more coins for the watering helper.";
			break;
		case "CantAffordRototiller":
			text = "You need more coins for the rototiller.";
			break;
		case "CantAffordMysteryFlower":
			text = "You need more coins to open the mystery flower.";
			break;
		case "CantAffordRetry":
			text = "You need more coins to play again.";
			break;
		}
		messageLabel.text = text;
		// Commit applies the new text to the mesh.
		messageLabel.Commit();
	}

	public void MarketClicked()
	{
		// Destroy takes effect at the end of the frame, after the market has been asked to show.
		Destroy(gameObject);
		StoreManager.ShowMerchandising("Market");
	}

	public void CloseClicked()
	{
		Destroy(gameObject);
	}

	public bool EscapeKeyPressed()
	{
		CloseClicked();
		return true;
	}
}

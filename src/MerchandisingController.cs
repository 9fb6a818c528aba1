using UnityEngine;

/// <summary>
/// The store's merchandising screen (Prefabs/MerchandisingController), opened by
/// StoreManager.ShowMerchandising under the main camera. It offers the products of its placement,
/// each with a buy button named by its product id, plus restore and close.
/// </summary>
public class MerchandisingController : MonoBehaviour, EscapeKeyHandler
{
	public delegate void MerchandisingClosed();
	public MerchandisingClosed merchandisingClosed;

	public GameObject closeButton;
	public GameObject[] productButtons;

	private bool closed;

	private void Awake()
	{
		EscapeKeyListener.Add(this);
	}

	private void OnDestroy()
	{
		EscapeKeyListener.Remove(this);
	}

	/// <summary>
	/// The Market offers every product; an unlock placement offers its own product and UNLOCK_ALL.
	/// </summary>
	public void SetPlacement(string placement)
	{
		string offer = "UNLOCK_ALL";
		if (placement == "UnlockFlowers")
		{
			offer = "FLOWERS";
		}
		else if (placement == "UnlockHelpers")
		{
			offer = "HELPERS";
		}

		for (int i = 0; i < productButtons.Length; i++)
		{
			string productId = productButtons[i].name;
			productButtons[i].SetActive(placement == "Market" || productId == "UNLOCK_ALL" || productId == offer);
		}
	}

	/// <summary>
	/// Sent by a product's buy button, which NGUI passes along.
	/// </summary>
	public void BuyClicked(GameObject button)
	{
		StoreManager.Purchase(button.name);
	}

	public void RestoreClicked()
	{
		StoreManager.RestorePurchases();
	}

	public void CloseClicked()
	{
		if (closed)
		{
			return;
		}
		closed = true;

		if (merchandisingClosed != null)
		{
			merchandisingClosed();
		}
		Destroy(gameObject);
	}

	public bool EscapeKeyPressed()
	{
		CloseClicked();
		return true;
	}
}

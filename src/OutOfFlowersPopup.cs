/*
 * Popup offering a paid retry or a trip home, reporting the choice through two delegates.
 * SetNeighbor must run before PlayAgain, because the stored neighbor's resetCost is both the price
 * shown and the amount charged.
 */
using UnityEngine;

public class OutOfFlowersPopup : MonoBehaviour
{
	public delegate void GoHomeClicked();

	public delegate void PlayAgainClicked();

	public OutOfFlowersPopup.PlayAgainClicked playAgainClicked;

	public OutOfFlowersPopup.GoHomeClicked goHomeClicked;

	public tk2dTextMesh playAgainPrice;

	private Neighbor neighbor;

	public OutOfFlowersPopup()
	{
	}

	public void GoHome()
	{
		if (this.goHomeClicked != null)
		{
			this.goHomeClicked();
		}
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the insufficient-coins popup and stops when the balance is below the cost. Otherwise
	/// it spends the cost, adds it to the per-level and overall spent counters, then raises
	/// playAgainClicked.
	/// </summary>
	public void PlayAgain()
	{
		int resetCost = this.neighbor.resetCost;
		if (CoinManager.GetTotal() < resetCost)
		{
			InsufficientCoinsPopup.Show("CantAffordRetry");
			return;
		}
		// The total is already at least the cost here, so this only turns a negative cost into 0.
		resetCost = Mathf.Clamp(resetCost, 0, CoinManager.GetTotal());
		CoinManager.Spend(resetCost);
		int levelSpent = ValPlayerPrefs.GetInt("level_spent_curr", 0);
		ValPlayerPrefs.SetInt("level_spent_curr", levelSpent + resetCost);
		int totalSpent = ValPlayerPrefs.GetInt("spent_curr", 0);
		ValPlayerPrefs.SetInt("spent_curr", totalSpent + resetCost);
		if (this.playAgainClicked != null)
		{
			this.playAgainClicked();
		}
	}

	public void SetNeighbor(Neighbor _neighbor)
	{
		this.neighbor = _neighbor;
		this.playAgainPrice.text = this.neighbor.resetCost.ToString();
		this.playAgainPrice.Commit();
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
	}
}

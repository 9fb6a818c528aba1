using UnityEngine;

/// <summary>
/// The coin counter: a text with CoinManager's total, kept up to date as coins are spent or added.
/// A reward that is already added is held back from it while CoinCountUp counts it up.
/// </summary>
public class CoinDisplay : MonoBehaviour
{
	public tk2dTextMesh coinsLabel;
	
	/// <summary>
	/// Coins already added that the count-ups have not shown yet.
	/// </summary>
	public int heldCoins;
	
	void Update ()
	{
		ShowCoins();
	}
	
	public void CreateCoins ()
	{
		heldCoins = 0;
		ShowCoins();
	}
	
	void ShowCoins ()
	{
		coinsLabel.text = (CoinManager.GetTotal() - heldCoins).ToString();
	}
}

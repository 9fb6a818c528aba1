using UnityEngine;

/// <summary>
/// The coin counter: a text with the player's coins. CreateCoins shows the current total; a reward
/// that is already added is counted up on it by CoinCountUp through SetShownCoins.
/// </summary>
public class CoinDisplay : MonoBehaviour
{
	public tk2dTextMesh coinsLabel;
	
	public int shownCoins;
	
	void Start ()
	{
		CreateCoins();
	}
	
	public void CreateCoins ()
	{
		SetShownCoins(CoinManager.GetTotal());
	}
	
	public void SetShownCoins (int coins)
	{
		shownCoins = coins;
		coinsLabel.text = coins.ToString();
	}
}

using UnityEngine;

/// <summary>
/// The player's coins, kept in the save: real coins, plus promised coins (rewards still counting
/// up on screen) that become real at the next scene change. Every change is saved at once.
/// </summary>
public class CoinManager
{
	/// <summary>
	/// Real and promised coins together, e.g. 40 real and 5 promised give 45.
	/// </summary>
	public static int GetTotal()
	{
		PlayerData playerData = PlayerDataSerializer.GetPlayerData();
		return playerData.realCoins + playerData.promisedCoins;
	}
	
	/// <summary>
	/// Takes real coins first and the rest from the promised ones. Callers check GetTotal first.
	/// </summary>
	public static void Spend(int amount)
	{
		PlayerData playerData = PlayerDataSerializer.GetPlayerData();
		int fromReal = Mathf.Min(amount, playerData.realCoins);
		playerData.realCoins -= fromReal;
		playerData.promisedCoins -= amount - fromReal;
		PlayerDataSerializer.Serialize();
	}
	
	public static void AddReal(int amount)
	{
		PlayerDataSerializer.GetPlayerData().realCoins += amount;
		PlayerDataSerializer.Serialize();
	}
	
	public static void AddPromised(int amount)
	{
		PlayerDataSerializer.GetPlayerData().promisedCoins += amount;
		PlayerDataSerializer.Serialize();
	}
	
	public static void TransferPromisedAll()
	{
		PlayerData playerData = PlayerDataSerializer.GetPlayerData();
		playerData.realCoins += playerData.promisedCoins;
		playerData.promisedCoins = 0;
		PlayerDataSerializer.Serialize();
	}
}

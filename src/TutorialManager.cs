using UnityEngine;

/// <summary>
/// Answers where the player is in the guided tutorial. The state lives in the save; the tutorial
/// helpers of each scene write it and ask here which step is current.
/// </summary>
public static class TutorialManager
{
	/// <summary>
	/// Step numbers that the scripts name. They follow TutorialHelperSixth's step 5, which ends by
	/// saving step 6.
	/// </summary>
	public static class Tutorial
	{
		public const int Cloud_PlayMinigame = 6;
		public const int BuyNewFlower = 7;
	}

	public static bool IsTutorialFinished()
	{
		return PlayerDataSerializer.GetPlayerData().tutorialFinished;
	}

	/// <summary>
	/// A save whose tutorial has neither started nor finished (a new one, or an upgraded
	/// version 1 save) is at step 1.
	/// </summary>
	public static int GetCurrentTutorial()
	{
		PlayerData playerData = PlayerDataSerializer.GetPlayerData();
		if (!playerData.tutorialStarted && !playerData.tutorialFinished)
		{
			return 1;
		}
		return playerData.currentTutorial;
	}

	public static int GetCurrentTutorialSubStep()
	{
		return PlayerDataSerializer.GetPlayerData().currentTutorialSubStep;
	}
}

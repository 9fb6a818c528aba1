using UnityEngine;
using Xunit;

/// <summary>
/// Scene changes through FadeOverlay (with the coins they bank) and the escape key reaching the
/// popups that answer it.
/// </summary>
public class SceneChangeTests : PopupTest
{
	[Fact]
	public void FadeToSceneBuildsTheTargetWaitsForItAndBanksPromisedCoins()
	{
		FadeWait wait = null;
		Host.RegisterScene("TestTarget", () => wait = new GameObject("Controller").AddComponent<FadeWait>());
		CoinManager.AddReal(10);
		CoinManager.AddPromised(5);

		FadeOverlay.FadeToScene("TestTarget");
		Host.Seconds(1f);

		Assert.Equal("TestTarget", Application.loadedLevelName);
		Assert.NotNull(Object.FindObjectOfType<FadeOverlay>());
		wait.done = true;
		Host.Seconds(0.5f);
		Assert.Null(Object.FindObjectOfType<FadeOverlay>());
		Assert.Equal(15, CoinManager.GetTotal());
		// Read back from the save file: the promised coins are now real.
		ForgetLoadedPlayerData();
		Assert.Equal(15, PlayerDataSerializer.GetPlayerData().realCoins);
		Assert.Equal(0, PlayerDataSerializer.GetPlayerData().promisedCoins);

		// A wait destroyed while it is waited for no longer holds the overlay.
		FadeOverlay.FadeToScene("TestTarget");
		Host.Seconds(1f);
		Object.Destroy(wait);
		Host.Seconds(0.5f);
		Assert.Null(Object.FindObjectOfType<FadeOverlay>());
	}

	[Fact]
	public void EscapeReachesOnlyTheNewestHandler()
	{
		NoInternetConnectionAvailablePopup older = NoInternetConnectionAvailablePopup.Show();
		bool olderClosed = false;
		older.popupClosed = () => olderClosed = true;
		PurchasesRestoredPopup newer = PurchasesRestoredPopup.Show();

		Host.PressKey(KeyCode.Escape);
		Host.Frames(1);
		Assert.True(newer == null);
		Assert.False(olderClosed);

		Host.PressKey(KeyCode.Escape);
		Host.Seconds(0.3f);
		Assert.True(olderClosed);
		Assert.True(older == null);
	}
}

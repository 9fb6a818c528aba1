/*
 * Tests the save file through PlayerDataSerializer and the checked preferences of ValPlayerPrefs.
 * Most tests write data, call ForgetLoadedPlayerData or Deserialize so the next read comes from
 * the file, and check what comes back. The other cases are a file that cannot be opened, an
 * upgrade from a version 1 save, a prefs value written past its check, permanent keys, and a
 * corrupt permanent entries file read by a second load of the game's assembly.
 */
using System;
using System.IO;
using System.Runtime.Loader;

using UnityEngine;
using Xunit;

/// <summary>
/// The save file written by PlayerDataSerializer, and the tamper-checked preferences of ValPlayerPrefs.
/// </summary>
public class SaveTests : GameTest
{
	[Fact]
	public void SavedPlayerDataIsReadBack()
	{
		// Starts from the file rather than from data already in memory.
		ForgetLoadedPlayerData();
		PlayerData data = PlayerDataSerializer.GetPlayerData();
		data.realCoins = 120;
		data.flowers.Add("Pink Daisy");
		data.garden.sector2.plot3.flower = "Blue BellFlower";
		data.garden.sector2.plot3.GetSlot(4).state = Slot.State.Bloom;
		data.basket.SetFlowerToSlot("Red Rose", 1, 4);
		data.consolidatedBasket.SetFlower("Pink Daisy", Flower.Color.Pink);
		data.consolidatedBasket.AddAmount(Flower.Color.Pink, 5);
		PlayerDataSerializer.Serialize();

		// Deserialize reads the file, so every field below has been through a full round trip.
		PlayerData read = PlayerDataSerializer.Deserialize();

		Assert.Equal(120, read.realCoins);
		Assert.Equal(new[] { "Pink Daisy" }, read.flowers);
		Assert.Equal("Blue BellFlower", read.garden.sector2.plot3.GetSlot(4).flower);
		Assert.Equal(Slot.State.Bloom, read.garden.sector2.plot3.GetSlot(4).state);
		Assert.Equal(4, read.basket.GetFlowerAmount("Red Rose"));
		Assert.Equal("Pink Daisy", read.consolidatedBasket.pinkFlower);
		Assert.Equal(5, read.consolidatedBasket.GetAmount(Flower.Color.Pink));
	}

	[Fact]
	public void SaveThatCannotBeOpenedNowIsNotReplaced()
	{
		PlayerData data = PlayerDataSerializer.GetPlayerData();
		data.realCoins = 120;
		PlayerDataSerializer.Serialize();
		ForgetLoadedPlayerData();

		// Held open by another reader, the file cannot be opened for the game's read.
		using (File.Open(Path.Combine(Application.persistentDataPath, "pd.sq3"), FileMode.Open, FileAccess.Read, FileShare.Read))
		{
			// The failed read leaves no loaded data in place.
			Assert.Throws<IOException>(() => PlayerDataSerializer.GetPlayerData());
		}
		// The save after the failed read does not overwrite the file, so the 120 coins are still
		// there.
		PlayerDataSerializer.Serialize();

		Assert.Equal(120, PlayerDataSerializer.GetPlayerData().realCoins);
	}

	[Fact]
	public void Version1SaveIsUpgradedAndItsBasketConsolidated()
	{
		PlayerData old = new PlayerData();
		old.version = 1;
		old.tutorialFinished = true;
		old.currentNeighbor = 2;
		old.basket.SetFlowerToSlot("Pink Daisy", 0, 5);
		old.basket.SetFlowerToSlot("Pink Blue BeardedIris", 1, 3);
		// Written as a version 1 file, with currentNeighbor 2 and two basket slots.
		PlayerDataSerializer.EncryptAndSerialize(Path.Combine(Application.persistentDataPath, "pd.sq3"), old, "CHANGEME");
		ForgetLoadedPlayerData();

		PlayerData data = PlayerDataSerializer.GetPlayerData();

		Assert.Equal(2, data.version);
		// currentNeighbor 2 becomes the two defeated neighbours CAVE and MANSION.
		Assert.Equal(new[] { "CAVE", "MANSION" }, data.defeatedNeighbors);
		// Both flowers count as pink, so 5 + 3 gives 8. The two-colour iris also adds its 3 to
		// blue and becomes the pink flower.
		Assert.Equal(8, data.consolidatedBasket.pinkAmount);
		Assert.Equal("Pink Blue BeardedIris", data.consolidatedBasket.pinkFlower);
		Assert.Equal(3, data.consolidatedBasket.blueAmount);
		// The upgraded version is written back to the file.
		Assert.Equal(2, PlayerDataSerializer.Deserialize().version);
	}

	[Fact]
	public void TamperedPrefsValueGivesTheDefault()
	{
		ValPlayerPrefs.SetInt("spent_curr", 40);
		// Written past the hash check, as an edit of the prefs would be.
		typeof(ValPlayerPrefs).Assembly.GetType("EncPlayerPrefs").GetMethod("SetInt").Invoke(null, new object[] { "spent_curr", 9000 });

		// The changed value no longer passes the check, so the default 7 is returned instead of 40
		// or 9000.
		Assert.Equal(7, ValPlayerPrefs.GetInt("spent_curr", 7));
	}

	[Fact]
	public void PermanentKeyOutlivesDeletingTheOthers()
	{
		ValPlayerPrefs.SetInt("PermanentCoins", 12);
		ValPlayerPrefs.SetInt("cgls", 3);
		ValPlayerPrefs.Save();
		// Forgets them in memory too: they come back from the permanent entries file.
		ValPlayerPrefs.DeleteAll();
		ValPlayerPrefs.LoadPermanentEntries();

		ValPlayerPrefs.DeleteAllExceptPermanentKeys();

		// Only the permanent key comes back from the entries file, and "cgls" is gone.
		Assert.Equal(12, ValPlayerPrefs.GetInt("PermanentCoins"));
		Assert.False(ValPlayerPrefs.HasKey("cgls"));
	}

	[Fact]
	public void CorruptPermanentEntriesFileLeavesThePrefsUsable()
	{
		// Three bytes are not a valid permanent entries file.
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "PKeyData.bin"), new byte[] { 1, 2, 3 });
		// A fresh copy of the game's code starts on this file, as a new session would.
		Type prefs = new AssemblyLoadContext("NewSession", true).LoadFromAssemblyPath(typeof(ValPlayerPrefs).Assembly.Location).GetType("ValPlayerPrefs");

		prefs.GetMethod("SetInt").Invoke(null, new object[] { "PLANTER_COUNT", 2 });
		// The new copy still stores and returns values despite the corrupt file.
		Assert.Equal(2, prefs.GetMethod("GetInt", new[] { typeof(string) }).Invoke(null, new object[] { "PLANTER_COUNT" }));
	}
}

/*
 * Drives the Garden scene in simulated time and checks what the player sees and what the save
 * holds. The constructor shapes the PlayerData save, and a test may change it further before Open
 * loads the scene. Tap presses an object through UICamera and lets one frame pass, while
 * Host.Frames and Host.Seconds move time on. NextAnimal polls once a frame for a TappableAnimal,
 * so a time read just after it is late by at most one frame. Results are read back from the save's
 * fields, from tk2dTextMesh texts found by path, and from which objects exist or are active.
 */
using System.Reflection;

using UnityEngine;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// The Garden's animals that give coins and the girl's hints, as the Garden set-up joins them, on a
/// save past the tutorial with 100 coins.
/// </summary>
public class AnimalTests : GameTest
{
	readonly PlayerData data;

	public AnimalTests()
	{
		// Tests set fields on this save before Open, so the scene starts from those values; the
		// tests that follow assert against the same object after the scene has changed it.
		data = PlayerDataSerializer.GetPlayerData();
		data.tutorialStarted = true;
		data.tutorialFinished = true;
		data.realCoins = 100;
		// The girl's place in her hints outlives the scene.
		typeof(Girl).GetField("filler", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
	}

	static void Open()
	{
		Host.LoadScene("Garden");
		Host.Frames(1);
	}

	static void Tap(string path)
	{
		UICamera.Tap(Host.Find(path));
		// One frame after the tap lets its effects appear before the next check or tap.
		Host.Frames(1);
	}

	static string Text(string path) { return Host.Find(path).GetComponent<tk2dTextMesh>().text; }

	/// <summary>The first animal up other than the given one, waiting up to 20 s for it.</summary>
	static TappableAnimal NextAnimal(TappableAnimal other = null)
	{
		// The search runs before each frame step, so an animal already up is found with no wait;
		// 600 steps make the 20 s of the summary at a step of 1/30 s, and null comes back if none
		// appears.
		for (int i = 0; i < 600; i++, Host.Frames(1))
			foreach (TappableAnimal animal in Object.FindObjectsOfType(typeof(TappableAnimal)))
				if (animal != other) return animal;
		return null;
	}


	[Fact]
	public void AnAnimalComesToTheCurrentSectorAfterTenToFifteenSeconds()
	{
		Open();
		TappableAnimal inSector1 = NextAnimal();
		float first = Time.time;
		Tap("UI/RightButton");
		// The second wait is measured from the sector change, not from the first animal.
		float centered = Time.time;

		TappableAnimal inSector2 = NextAnimal(inSector1);

		float second = Time.time - centered;
		// The 0.1 s above 15 allows for the frame that may pass before NextAnimal sees the animal.
		Assert.InRange(first, 10f, 15.1f);
		Assert.InRange(second, 10f, 15.1f);
		// Both ends of the wait read from the minimum would make every wait 10 s.
		Assert.True(first > 10.1f || second > 10.1f);
		// An animal sits under a spawn location, which sits under its sector, so the sector is the
		// grandparent.
		Assert.Equal("Sector2", inSector2.transform.parent.parent.name);
	}

	[Fact]
	public void TappingAnAnimalPromisesItsRewardShowsItAndCountsTheDisplayUpThenTheNextSceneBanksIt()
	{
		Open();
		TappableAnimal animal = NextAnimal();
		// One second covers the 0.8 s rise, so the tap lands on an animal that is fully up.
		Host.Seconds(1f);

		UICamera.Tap(animal.gameObject);

		// The reward is only promised at first: realCoins stays at 100 until a scene change banks
		// it.
		int reward = data.promisedCoins;
		Assert.InRange(reward, 5, 20);
		Assert.Equal(100, data.realCoins);
		Assert.Equal("+" + reward, Object.FindObjectOfType<CoinFadeOut>().GetComponent<tk2dTextMesh>().text);
		// Right after the tap the label has not yet reached the new total; it counts up over the
		// next second.
		Assert.NotEqual((100 + reward).ToString(), Text("UI/Coins/Label"));
		Host.Seconds(1.1f);
		Assert.Null(Object.FindObjectOfType<CoinFadeOut>());
		Assert.Null(Object.FindObjectOfType<CoinCountUp>());
		Assert.Equal((100 + reward).ToString(), Text("UI/Coins/Label"));
		Assert.False(animal.gameObject.activeSelf);

		Tap("UI/MapButton");
		Host.Seconds(1f);
		Assert.Equal("Map", Application.loadedLevelName);
		Assert.Equal(100 + reward, data.realCoins);
		Assert.Equal(0, data.promisedCoins);
	}

	[Fact]
	public void APlayerLowOnCoinsIsGivenMoreThanTheAnimalsOwnReward()
	{
		// At the first neighbour an animal's own reward is 5 to 10; at 20 coins or fewer it is 10 to 20.
		data.realCoins = 0;
		Open();

		UICamera.Tap(NextAnimal().gameObject);

		// The low-coin range is 10 to 20 and the animal's own is 5 to 10, so a lower bound of 11
		// proves the low-coin reward was used and not the animal's own.
		Assert.InRange(data.promisedCoins, 11, 20);
	}

	[Fact]
	public void AnUntappedAnimalSinksAfterItsStayAndFreesItsSlot()
	{
		Open();
		TappableAnimal animal = NextAnimal();
		// The slot is read now, while the animal is still under it, so it can be checked after the
		// animal is gone.
		AnimalSpawnLocation slot = animal.transform.parent.GetComponent<AnimalSpawnLocation>();
		// The animal is timed from the frame it is first seen. The sink should therefore end
		// between 4.1 s (0.8 + 3 + 0.3) and 7.1 s (0.8 + 6 + 0.3) later, and the check gives 0.1 s
		// of slack.
		float spawned = Time.time;

		while (animal.gameObject.activeSelf) Host.Frames(1);

		// Rise 0.8 s, stay 3 to 6 s, sink 0.3 s.
		Assert.InRange(Time.time - spawned, 4.1f, 7.2f);
		Assert.False(slot.HasAnimal());
		// An animal that is never tapped leaves nothing promised.
		Assert.Equal(0, data.promisedCoins);
	}

	[Fact]
	public void AnotherAnimalFollowsEachRoundWhileTheLastOneIsOnCooldown()
	{
		Open();
		TappableAnimal first = NextAnimal();

		TappableAnimal second = NextAnimal(first);

		Assert.NotNull(second);
		// A different name shows that the animal on cooldown was not the one picked again.
		Assert.NotEqual(first.name, second.name);
	}

	[Fact]
	public void NoAnimalComesWhileTheOverlayIsOpenAndOneComesSoonAfterItCloses()
	{
		// A blooming flower in plot 1 is what the tap on Plot1 below opens in the
		// ExpandedPlotOverlay.
		data.garden.sector1.plot1.flower = "Pink Daisy";
		data.garden.sector1.plot1.GetSlot(0).state = Slot.State.Bloom;
		Open();
		Tap("Sectors/Sector1/Plot1");

		// Twenty seconds is longer than the 15 s wait checked in the first test, so an animal
		// would have come by now if the overlay did not hold it back.
		Host.Seconds(20f);
		Assert.Null(Object.FindObjectOfType<TappableAnimal>());

		Tap("Camera/ExpandedPlotOverlay(Clone)/CloseButton");
		Host.Seconds(1.5f);
		Assert.NotNull(Object.FindObjectOfType<TappableAnimal>());
	}

	[Fact]
	public void TappingTheGirlShowsTheMysteryFlowerHintWhoseButtonOpensIt()
	{
		Open();

		Tap("UI/Girl");

		Assert.Equal("To get new flowers and new colors, tap the Mystery Flower button.", Text("UI/ThoughtBubble/Text"));
		Tap("UI/ThoughtBubble/ActionButton");
		Assert.False(Host.Find("UI/ThoughtBubble").activeSelf);
		Assert.NotNull(Object.FindObjectOfType<MysteryFlowerPopup>());
	}

	[Fact]
	public void HintsCycleSkippingAMysteryFlowerThatCannotBeBoughtAndLeadToAPlotTheMarketAndTheMap()
	{
		data.unlockFlowers = true;
		Open();

		Tap("UI/Girl");
		Assert.Equal("To plant new flowers, tap on any empty plot.", Text("UI/ThoughtBubble/Text"));
		// A second tap while the bubble is open shows the same hint; later steps show the hint
		// moves on only after one of the bubble's buttons is used.
		Tap("UI/Girl");
		Assert.Equal("To plant new flowers, tap on any empty plot.", Text("UI/ThoughtBubble/Text"));
		Tap("UI/ThoughtBubble/ActionButton");
		Assert.NotNull(Object.FindObjectOfType<FlowerPickerPopup>());

		Tap("UI/Girl");
		Assert.StartsWith("To gather flowers", Text("UI/ThoughtBubble/Text"));
		// The gather hint has no action, so its close button is the only way on to the market
		// hint.
		Assert.False(Host.Find("UI/ThoughtBubble/ActionButton").activeSelf);
		Tap("UI/ThoughtBubble/CloseButton");
		Tap("UI/Girl");
		Tap("UI/ThoughtBubble/ActionButton");
		Assert.NotNull(Object.FindObjectOfType<MerchandisingController>());

		Tap("UI/Girl");
		Assert.Equal("To bring flowers to your friends, tap the Map button.", Text("UI/ThoughtBubble/Text"));
		Tap("UI/ThoughtBubble/ActionButton");
		// One second lets the Map scene finish loading.
		Host.Seconds(1f);
		Assert.Equal("Map", Application.loadedLevelName);
	}
}

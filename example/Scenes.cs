using UnityEngine;

/// <summary>
/// The host's scene set-ups: each registers the objects, references, positions and buttons that the
/// scene's scripts are wired to. Tests use the same set-ups.
/// </summary>
public static class Scenes
{
	public static void RegisterAll()
	{
		Host.RegisterScene("EmptyScene", () => { });
		Host.RegisterScene("Garden", Garden);
		Host.RegisterScene("Map", Map);
		Host.RegisterScene("Neighbor", Neighbor);
		Host.RegisterScene("Planter", Planter);
	}

	/// <summary>
	/// The Garden: the camera, GardenController (with its FadeWait), eight sectors of seven plots,
	/// the garden UI's buttons, the basket, the decorations won from neighbours, and the tutorial
	/// helpers with their step objects and hints. One world unit is a pixel, as under tk2d.
	/// </summary>
	static void Garden()
	{
		GameObject cam = SceneCamera();

		GameObject controller = new GameObject("GardenController");
		controller.AddComponent<FadeWait>();
		GardenController garden = controller.AddComponent<GardenController>();
		garden.cameraTransform = cam.transform;

		// Sectors sit a screen apart; the camera moves to the centered one.
		GameObject expandedPlot = Resources.Load("Prefabs/ExpandedPlot") as GameObject;
		Transform sectors = new GameObject("Sectors").transform;
		garden.sectorControllers = new SectorController[8];
		for (int s = 0; s < 8; s++)
		{
			SectorController sector = Child("Sector" + (s + 1), sectors, s * Screen.width, 0f).AddComponent<SectorController>();
			sector.plots = new GardenPlot[7];
			for (int p = 0; p < 7; p++) sector.plots[p] = GardenPlotAt(sector.transform, p, expandedPlot);
			garden.sectorControllers[s] = sector;
		}

		GameObject ui = new GameObject("UI");
		garden.gardenUI = ui;
		garden.leftButton = AtSide(Button("LeftButton", ui.transform, -460f, 0f, controller, "LeftClicked"));
		garden.rightButton = AtSide(Button("RightButton", ui.transform, 460f, 0f, controller, "RightClicked"));
		garden.mapButton = Button("MapButton", ui.transform, 420f, -320f, controller, "MapClicked");
		garden.marketButton = Button("MarketButton", ui.transform, -420f, -320f, controller, "MarketClicked");
		garden.mysteryFlowerButton = Button("MysteryFlowerButton", ui.transform, -420f, 300f, controller, "MysteryFlowerClicked");
		garden.mysteryFlowerPriceLabel = Child("Price", garden.mysteryFlowerButton.transform, 0f, -50f).AddComponent<tk2dTextMesh>();
		garden.mysteryFlowerButton.AddComponent<BannerHeightOffset>();
		Button("VideoButton", ui.transform, 420f, 300f, controller, "WatchVideoClicked").AddComponent<BannerHeightOffset>();

		// Slots and meters in the basket's colour order.
		garden.gardenBasket = Child("Basket", null, 0f, -320f).AddComponent<GardenBasket>();
		Flower.Color[] colors = { Flower.Color.Red, Flower.Color.Orange, Flower.Color.Yellow, Flower.Color.Green, Flower.Color.Blue, Flower.Color.Purple, Flower.Color.Pink };
		garden.gardenBasket.slots = new GardenBasketSlot[7];
		garden.gardenBasket.meters = new BasketColorMeter[7];
		for (int i = 0; i < 7; i++)
		{
			GameObject slot = Child(colors[i] + "Slot", garden.gardenBasket.transform, -270f + i * 90f, 0f);
			garden.gardenBasket.slots[i] = slot.AddComponent<GardenBasketSlot>();
			BasketColorMeter meter = Child("Meter", slot.transform, 0f, -40f).AddComponent<BasketColorMeter>();
			meter.color = colors[i];
			meter.fillSprite = Child("Fill", meter.transform).AddComponent<tk2dClippedSprite>();
			garden.gardenBasket.meters[i] = meter;
		}

		// One decoration for each neighbour's reward.
		Transform decorations = new GameObject("Decorations").transform;
		garden.decorations = new Decoration[12];
		for (int i = 0; i < 12; i++)
		{
			GameVariableID reward = GameVariableID.Reward_Cave + i;
			garden.decorations[i] = Child(reward.ToString(), decorations, (i % 8) * Screen.width, 300f).AddComponent<Decoration>();
			garden.decorations[i].decorationID = reward;
		}

		// The tutorials raise sector 1's plots 1, 2 and 4 (plot 3 is the empty one) and the map
		// button above their step layers.
		Transform tutorials = Child("Tutorials", null, 0f, 0f, -100f).transform;
		GardenPlot[] plots = garden.sectorControllers[0].plots;
		Transform[] raised = { plots[0].transform, plots[1].transform, plots[3].transform };

		TutorialHelperSecond second = Child("TutorialHelperSecond", tutorials).AddComponent<TutorialHelperSecond>();
		Steps(second, "intro", "tapRest", "playMessage");
		PlotSteps(second, raised, garden.mapButton.transform);
		second.introSpeechBubble = Bubble(second.intro, second.gameObject);
		second.tapRestSpeechBubble = Bubble(second.tapRest, second.gameObject);
		second.playSpeechBubble = Bubble(second.playMessage, second.gameObject);
		second.lily = Child("Lily", second.transform);

		garden.tutorialRevamp2 = second;
		garden.tutorialRevamp4 = Child("TutorialRevamp4", tutorials).AddComponent<TutorialRevamp4>();
		PlotSteps(garden.tutorialRevamp4, raised, garden.mapButton.transform);
		garden.tutorialRevamp6 = Child("TutorialHelperSixth", tutorials).AddComponent<TutorialHelperSixth>();
		PlotSteps(garden.tutorialRevamp6, raised, garden.mapButton.transform);

		TutorialHelperTenth tenth = Child("TutorialHelperTenth", tutorials).AddComponent<TutorialHelperTenth>();
		Steps(tenth, "intro", "tapMarket", "tapMysteryFlowerMessage", "tapMysteryFlower", "openMysteryFlower", "tapMysteryFlowerClose", "tapEmptyPlotMessage", "tapEmptyPlot", "tapFlower", "tapColor", "tapNext");
		tenth.introSpeechBubble = Bubble(tenth.intro, tenth.gameObject);
		tenth.marketButton = garden.marketButton.transform;
		tenth.marketTap = Hint(tenth.tapMarket);
		tenth.tapMysteryFlowerMessageSpeechBubble = Bubble(tenth.tapMysteryFlowerMessage, tenth.gameObject);
		tenth.mysteryFlowerTapParent = Child("TapParent", tenth.tapMysteryFlower.transform, -420f, 300f).transform;
		tenth.mysteryFlowerButton = garden.mysteryFlowerButton.transform;
		tenth.tapEmptyPlotMessageSpeechBubble = Bubble(tenth.tapEmptyPlotMessage, tenth.gameObject);
		tenth.emptyPlot = plots[2].transform;
		tenth.emptyPlotTap = Hint(tenth.tapEmptyPlot);
		tenth.nextTap = Hint(tenth.tapNext);
		garden.tutorialRevamp8 = tenth;

		GardenAnimals(garden, ui.transform);
	}

	/// <summary>
	/// The Garden's animals and girl: two spawn locations in each sector beside the plots and a
	/// head-only one below them, the coin display, the girl and her thought bubble with its close
	/// and action buttons.
	/// </summary>
	static void GardenAnimals(GardenController garden, Transform ui)
	{
		foreach (SectorController sector in garden.sectorControllers)
		{
			Child("AnimalSpawn1", sector.transform, -470f, -60f).AddComponent<AnimalSpawnLocation>();
			Child("AnimalSpawn2", sector.transform, 470f, -60f).AddComponent<AnimalSpawnLocation>();
			Child("AnimalSpawnHead", sector.transform, 0f, -280f).AddComponent<AnimalSpawnLocation>().useHeadPrefab = true;
		}
		CoinDisplay coins = Child("Coins", ui, 0f, 340f).AddComponent<CoinDisplay>();
		coins.coinsLabel = Child("Label", coins.transform).AddComponent<tk2dTextMesh>();
		AnimalSpawnController animals = new GameObject("AnimalSpawnController").AddComponent<AnimalSpawnController>();
		animals.gardenController = garden;
		animals.coinDisplay = coins;

		ThoughtBubble bubble = Child("ThoughtBubble", ui, -200f, 0f, -50f).AddComponent<ThoughtBubble>();
		bubble.gardenController = garden;
		bubble.textMesh = Child("Text", bubble.transform).AddComponent<tk2dTextMesh>();
		bubble.background = Child("Background", bubble.transform, 0f, 0f, 5f).AddComponent<tk2dSlicedSprite>();
		Button("CloseButton", bubble.transform, 150f, 80f, bubble.gameObject, "CloseClicked");
		bubble.actionButton = Button("ActionButton", bubble.transform, 0f, -80f, bubble.gameObject, "ActionClicked");
		bubble.gameObject.SetActive(false);

		GameObject go = Child("Girl", ui, -400f, -150f);
		go.AddComponent<BoxCollider>().size = new Vector3(120f, 200f, 1f);
		Girl girl = go.AddComponent<Girl>();
		girl.gardenController = garden;
		girl.thoughtBubble = bubble;
		girl.scale = Child("Scale", go.transform).transform;
		girl.color = Child("Sprite", girl.scale).AddComponent<tk2dSprite>();
		girl.flowerCounterArrow = Child("FlowerCounterArrow", go.transform);
		girl.moreGamesArrow = Child("MoreGamesArrow", go.transform);
		girl.flowerCounterArrow.SetActive(false);
		girl.moreGamesArrow.SetActive(false);
	}

	/// <summary>
	/// The Map: the camera, MapController (with its FadeWait, and the Map that pans the camera) on a
	/// collider the size of the map that takes the drags, the home and the twelve neighbours'
	/// houses, the conversation under the camera, and the tutorial's two map steps with their hints.
	/// </summary>
	static void Map()
	{
		GameObject cam = SceneCamera();

		// The map is two screens wide and high, centred on the origin.
		Transform houses = new GameObject("Houses").transform;
		GameObject controller = Child("MapController", null, 0f, 0f, 10f);
		controller.AddComponent<FadeWait>();
		controller.AddComponent<BoxCollider>().size = new Vector3(2 * Screen.width, 2 * Screen.height, 1f);
		MapController map = controller.AddComponent<MapController>();
		map.map = controller.AddComponent<Map>();
		map.map.camera = cam.GetComponent<tk2dCamera>();
		map.map.cameraTransform = cam.transform;
		map.map.scaleTransform = houses;
		map.map.bounds = new Vector2(2 * Screen.width, 2 * Screen.height);

		// The home in a corner, the neighbours in their order in rows of four.
		map.home = MapHouse("Home", null, houses, -800f, -600f);
		map.houses = new House[NeighborDataManager.GetAllNeighbors().Count];
		for (int i = 0; i < map.houses.Length; i++)
		{
			map.houses[i] = MapHouse(NeighborDataManager.GetAllNeighbors()[i].key, NeighborDataManager.GetAllNeighbors()[i].key, houses, -700f + (i % 4) * 450f, -300f + (i / 4) * 450f);
		}

		// A tap anywhere on the conversation goes on with it.
		GameObject talk = Child("Conversation", cam.transform, 0f, 0f, 400f);
		talk.AddComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 1f);
		map.conversation = talk.AddComponent<MapNeighborConversation>();
		map.conversation.playerParent = Child("Player", talk.transform, -300f, -200f).transform;
		map.conversation.neighborParent = Child("Neighbor", talk.transform, 300f, -200f).transform;
		talk.SetActive(false);

		Transform tutorials = Child("Tutorials", cam.transform, 0f, 0f, 600f).transform;
		map.tutorialRevamp3 = Child("TutorialRevamp3", tutorials).AddComponent<TutorialRevamp3>();
		MapTutorialSteps(map.tutorialRevamp3, "cave", map.houses[0], map);
		map.tutorialRevamp5 = Child("TutorialRevamp5", tutorials).AddComponent<TutorialRevamp5>();
		MapTutorialSteps(map.tutorialRevamp5, "mansion", map.houses[1], map);
	}

	/// <summary>
	/// A house of 200 by 160 for the neighbour's key (none for the home): its picture, the selection
	/// overlay, the checkmark and, for a neighbour, its colour tags.
	/// </summary>
	static House MapHouse(string name, string key, Transform parent, float x, float y)
	{
		GameObject go = Child(name, parent, x, y);
		go.AddComponent<BoxCollider>().size = new Vector3(200f, 160f, 1f);
		House house = go.AddComponent<House>();
		house.neighborKey = key;
		house.house = Child("House", go.transform);
		house.house.AddComponent<tk2dSprite>();
		house.overlay = Child("Overlay", go.transform, 0f, 0f, -1f);
		house.checkmark = Child("Checkmark", go.transform, 60f, 60f, -2f);
		if (key != null)
		{
			house.colorIndicator = Child("ColorIndicator", go.transform, 0f, -100f, -1f).AddComponent<ColorIndicator>();
			house.colorIndicator.sprites = new tk2dBaseSprite[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject tag = Child("Color" + (i + 1), house.colorIndicator.transform, -40f + i * 40f);
				tag.AddComponent<MeshRenderer>();
				house.colorIndicator.sprites[i] = tag.AddComponent<tk2dSprite>();
			}
		}
		return house;
	}

	/// <summary>
	/// A map tutorial's objects (the helper starts inactive): the dark overlay, the layer its
	/// neighbour's house is raised to, and the step layers with the tap hints on that house and on
	/// the home, e.g. tapCave, caveParent, cave, caveTap, tapHome, home, homeTap.
	/// </summary>
	static void MapTutorialSteps(MonoBehaviour helper, string target, House house, MapController map)
	{
		string step = "tap" + char.ToUpper(target[0]) + target.Substring(1);
		System.Type type = helper.GetType();
		Child("Overlay", helper.transform).AddComponent<tk2dSprite>();
		type.GetField(target + "Parent").SetValue(helper, Child("Raised", helper.transform, 0f, 0f, -20f).transform);
		Steps(helper, step, "tapHome");
		type.GetField(target).SetValue(helper, house);
		type.GetField(target + "Tap").SetValue(helper, MapHint((GameObject)type.GetField(step).GetValue(helper), house));
		type.GetField("home").SetValue(helper, map.home);
		type.GetField("homeTap").SetValue(helper, MapHint((GameObject)type.GetField("tapHome").GetValue(helper), map.home));
		type.GetField("conversation").SetValue(helper, map.conversation);
		helper.gameObject.SetActive(false);
	}

	/// <summary>A tap hint on the house, as the camera first shows it.</summary>
	static Tap MapHint(GameObject layer, House house)
	{
		Tap tap = Hint(layer);
		tap.transform.localPosition = new Vector3(house.transform.localPosition.x, house.transform.localPosition.y, -30f);
		return tap;
	}

	/// <summary>
	/// The Planter: the camera, PlanterController (with its FadeWait), its UI (progress bar, skip,
	/// next, helper-animal, unlock-helpers and garden buttons), the seven steps in their play order
	/// with their tools and helper animals, the daisy wipe, the bloom popup and the tutorial's hints.
	/// Each step sits inactive at the origin until the controller shows it; the tools start at the
	/// left (-350, 100) and the ground they work is below the middle.
	/// </summary>
	static void Planter()
	{
		GameObject cam = SceneCamera();

		GameObject go = new GameObject("PlanterController");
		go.AddComponent<FadeWait>();
		PlanterController controller = go.AddComponent<PlanterController>();

		Transform ui = new GameObject("UI").transform;
		controller.flowerParent = Child("FlowerIcon", ui, -440f, 320f).transform;
		controller.progressBar = Child("ProgressBar", ui, 0f, 340f).AddComponent<tk2dUIProgressBar>();
		controller.progressBarEmitter = Child("Emitter", controller.progressBar.transform).AddComponent<ParticleSystem>();
		controller.skipButton = Button("SkipButton", ui, 440f, -320f, go, "SkipClicked");
		controller.skipPriceLabel = Child("Price", controller.skipButton.transform, 0f, -40f).AddComponent<tk2dTextMesh>();
		controller.nextButton = Button("NextButton", ui, 440f, -320f, go, "NextClicked");
		GameObject helper = Button("HelperAnimalButton", ui, -440f, -320f, go, "HelperAnimalClicked");
		controller.helperAnimalButton = helper.AddComponent<UIButtonTk2d>();
		controller.helperAnimalNameLabel = Child("Name", helper.transform, 0f, 40f).AddComponent<tk2dTextMesh>();
		controller.helperAnimalPriceLabel = Child("Price", helper.transform, 0f, -40f).AddComponent<tk2dTextMesh>();
		controller.unlockAllHelperAnimalsButton = Button("UnlockHelpersButton", ui, -440f, -200f, go, "GetAllAnimalsClicked");
		Button("GardenButton", ui, 440f, 320f, go, "GardenClicked");

		Transform steps = new GameObject("Steps").transform;
		PlanterLoosenGround loosen = PlanterStepAt<PlanterLoosenGround>(steps, "LoosenGround", helper, "Gopher");
		loosen.shovel = PlanterTool<Shovel>(loosen, "Shovel", 100f, 100f);
		loosen.gopher = PlanterTool<Gopher>(loosen, "Gopher", 100f, 100f);
		loosen.gopher.boneAnimation = loosen.gopher.gameObject.AddComponent<SmoothMoves.BoneAnimation>();
		loosen.gopher.diggingParticleParent = loosen.gopher.transform;
		loosen.dirtCollider = PlanterArea(loosen.transform, "DirtArea", 600f, 200f);
		loosen.dirtParent = Child("Dirt", loosen.transform).transform;
		GameObject dirt = Resources.Load("Prefabs/Planter/Dirt") as GameObject;
		loosen.dirtPrefabs = new GameObject[] { dirt };
		loosen.dirtParticleParent = loosen.transform;

		PlanterPourFertilizer fertilizer = PlanterStepAt<PlanterPourFertilizer>(steps, "Fertilizer", helper, "Goat");
		fertilizer.bucket = PlanterTool<Bucket>(fertilizer, "Bucket", 100f, 100f);
		fertilizer.bucket.spriteTransform = Child("Sprite", fertilizer.bucket.transform).transform;
		fertilizer.bucket.fertilizerParticleParent = fertilizer.bucket.transform;
		fertilizer.goat = PlanterTool<Goat>(fertilizer, "Goat", 100f, 100f);
		fertilizer.goat.boneAnimation = fertilizer.goat.gameObject.AddComponent<SmoothMoves.BoneAnimation>();
		fertilizer.goat.fertilizerParticleParent = fertilizer.goat.transform;
		fertilizer.boundsCollider = PlanterArea(fertilizer.transform, "FertilizerArea", 600f, 200f);
		fertilizer.fertilizerParent = Child("Fertilizer", fertilizer.transform).transform;
		fertilizer.fertilizerPrefabs = new GameObject[] { Resources.Load("Prefabs/Planter/Fertilizer") as GameObject };

		PlanterDragHoe mix = PlanterStepAt<PlanterDragHoe>(steps, "MixSoil", helper, "Pig");
		mix.pourFertilizer = fertilizer;
		mix.backgroundSprite = Child("Soil", mix.transform, 0f, -120f, 1f).AddComponent<tk2dSprite>();
		mix.hoe = PlanterTool<Hoe>(mix, "Hoe", 100f, 100f);
		mix.hoe.soilParticleParent = mix.hoe.transform;
		mix.pig = PlanterTool<Pig>(mix, "Pig", 100f, 100f);
		mix.pig.boneAnimation = mix.pig.gameObject.AddComponent<SmoothMoves.BoneAnimation>();
		mix.pig.soilParticleParent = mix.pig.transform;

		// Pressing anywhere on the digging and seedling steps works the soil.
		PlanterSwipeTrowel dig = PlanterStepAt<PlanterSwipeTrowel>(steps, "Dig", helper, "Mutt");
		dig.swipeCollider = PlanterArea(dig.transform, null, 1000f, 600f);
		dig.hole = Child("Hole", dig.transform, 100f, -120f).transform;
		dig.holeBounds = PlanterArea(dig.hole, null, 120f, 60f);
		dig.holeSprite = dig.hole.gameObject.AddComponent<tk2dSprite>();
		dig.dirtParent = Child("Dirt", dig.hole).transform;
		dig.dirtPrefabs = new GameObject[] { dirt };
		dig.dirtAroundHoleParent = Child("DirtAroundHole", dig.hole).transform;
		dig.dirtParticleParent = dig.hole;
		GameObject trowel = Child("Trowel", dig.transform, 100f, -60f);
		dig.trowel = trowel.AddComponent<Trowel>();
		dig.trowel.boneAnimation = trowel.AddComponent<SmoothMoves.BoneAnimation>();
		Child("Dirt", Child("Trowel_Group", Child("Root", trowel.transform).transform).transform);
		dig.trowel.dirtSprite = PlanterDirtSprite(trowel.transform);
		dig.mutt = Child("Mutt", dig.transform, -200f, -120f).AddComponent<Mutt>();
		dig.mutt.boneAnimation = dig.mutt.gameObject.AddComponent<SmoothMoves.BoneAnimation>();

		PlanterDragSeedling plant = PlanterStepAt<PlanterDragSeedling>(steps, "Plant", helper, "Duck");
		plant.swipeCollider = PlanterArea(plant.transform, null, 1000f, 600f);
		plant.seedling = PlanterSeedling(plant.transform, -350f, 100f);
		plant.hole = Child("Hole", plant.transform, 100f, -120f).transform;
		plant.holeCollider = PlanterArea(plant.hole, null, 120f, 60f);
		plant.dirtParent = Child("Dirt", plant.hole).transform;
		plant.dirtPrefabs = new GameObject[] { dirt };
		plant.dirtAroundHoleParent = Child("DirtAroundHole", plant.hole).transform;
		GameObject hoe = Child("Hoe", plant.transform, -100f, -60f);
		plant.hoe = hoe.AddComponent<Hoe2>();
		plant.hoe.boneAnimation = hoe.AddComponent<SmoothMoves.BoneAnimation>();
		Child("Dirt", Child("Ho_Group", Child("Root", hoe.transform).transform).transform);
		plant.hoe.dirtSprite = PlanterDirtSprite(hoe.transform);
		plant.duck = Child("Duck", plant.transform, -300f, -120f).AddComponent<Duck>();
		plant.duck.boneAnimation = plant.duck.gameObject.AddComponent<SmoothMoves.BoneAnimation>();

		PlanterDragToWater water = PlanterStepAt<PlanterDragToWater>(steps, "Water", helper, "Dalmatian");
		PlanterArea(water.transform, null, 1000f, 600f);
		water.seedling = PlanterSeedling(water.transform, 100f, -120f);
		water.wateringPail = PlanterTool<WateringPail>(water, "WateringPail", 100f, 100f);
		water.wateringPail.spriteTransform = Child("Sprite", water.wateringPail.transform).transform;
		water.wateringPail.boundsColliders = new BoxCollider[] { PlanterArea(water.wateringPail.transform, "Stream", 60f, 120f) };
		water.wateringPail.boundsColliders[0].transform.localPosition = new Vector3(60f, -80f, 0f);
		water.wateringPail.waterParticleEmitter = Child("Water", water.wateringPail.transform).AddComponent<ParticleSystem>();
		water.dalmatian = Child("Dalmatian", water.transform, -200f, -120f).AddComponent<Dalmatian>();
		water.dalmatian.boneAnimation = water.dalmatian.gameObject.AddComponent<SmoothMoves.BoneAnimation>();
		water.dalmatian.waterParticleEmitter = Child("Water", water.dalmatian.transform).AddComponent<ParticleSystem>();

		// The rake's reach is a quarter of the weed field, so four spots cover it.
		PlanterSwipeWeeds weed = PlanterStepAt<PlanterSwipeWeeds>(steps, "Weed", helper, "Chicken");
		weed.seedling = PlanterSeedling(weed.transform, 100f, -120f);
		weed.weedParent = Child("Weeds", weed.transform).transform;
		weed.weedPrefab = Resources.Load("Prefabs/Planter/Weed") as GameObject;
		weed.rake = PlanterTool<Rake>(weed, "Rake", 260f, 232f);
		weed.chicken = PlanterTool<Chicken>(weed, "Chicken", 260f, 232f);
		controller.steps = new PlanterStep[] { loosen, fertilizer, mix, dig, plant, water, weed };

		controller.daisy = Child("Daisy", null, 0f, 0f, -50f).AddComponent<Daisy>();
		controller.daisy.transform.localScale = Vector3.zero;

		GameObject popup = Child("BloomPopup", null, 0f, 0f, -100f);
		popup.SetActive(false);
		BloomPopup bloom = controller.bloomPopup = popup.AddComponent<BloomPopup>();
		bloom.flowerParent = Child("Flower", popup.transform).transform;
		bloom.nameLabel = Child("Name", popup.transform, 0f, -200f).AddComponent<tk2dTextMesh>();
		bloom.nameSprite = Child("NamePlate", popup.transform, 0f, -200f, 1f).AddComponent<tk2dSlicedSprite>();
		bloom.fireworksParticleParent = popup.transform;
		bloom.nextButton = Button("NextButton", popup.transform, 440f, -320f, popup, "NextClicked");
		bloom.holyGrail = Child("HolyGrail", popup.transform, 0f, 0f, 2f).AddComponent<HolyGrail>();
		bloom.holyGrail.rays = new tk2dBaseSprite[3];
		for (int i = 0; i < 3; i++) bloom.holyGrail.rays[i] = Child("Ray", bloom.holyGrail.transform).AddComponent<tk2dSprite>();
		bloom.holyGrail.ring = Child("Ring", bloom.holyGrail.transform);
		bloom.holyGrail.star = Child("Star", bloom.holyGrail.transform);
		bloom.holyGrail.star.AddComponent<tk2dSprite>();

		// The tutorial's tap hints, on each step's tool (none on the seedling step, which has its own
		// two), on the seedling, on the hole and on Next.
		GameObject tutorial = Child("TutorialRevamp7", null, 0f, 0f, -20f);
		tutorial.SetActive(false);
		TutorialRevamp7 revamp7 = controller.tutorialRevamp7 = tutorial.AddComponent<TutorialRevamp7>();
		revamp7.planterController = controller;
		revamp7.dragSeedling = plant;
		revamp7.bloomPopup = bloom;
		revamp7.stepTaps = new Tap[7];
		for (int i = 0; i < 7; i++)
		{
			if (i != 4) revamp7.stepTaps[i] = PlanterHint(tutorial.transform, controller.steps[i].name, i == 3 || i == 6 ? new Vector3(100f, -120f, 0f) : new Vector3(-350f, 100f, 0f));
		}
		revamp7.seedlingTap = PlanterHint(tutorial.transform, "Seedling", new Vector3(-350f, 100f, 0f));
		revamp7.hoeTap = PlanterHint(tutorial.transform, "Hole", new Vector3(100f, -120f, 0f));
		revamp7.nextTap = PlanterHint(tutorial.transform, "Next", controller.nextButton.transform.position);
	}

	/// <summary>
	/// An inactive step with its speech bubble and hint label, and its helper animal's icon on the
	/// helper-animal button.
	/// </summary>
	static T PlanterStepAt<T>(Transform steps, string name, GameObject helperButton, string helperName) where T : PlanterStep
	{
		GameObject go = Child(name, steps);
		go.SetActive(false);
		T step = go.AddComponent<T>();
		step.hintLabel = Child("Hint", Child("SpeechBubble", go.transform, 0f, 300f).transform).AddComponent<tk2dTextMesh>();
		step.helperAnimalName = helperName;
		step.helperAnimalIcon = Child(helperName + "Icon", helperButton.transform);
		step.helperAnimalIcon.SetActive(false);
		return step;
	}

	/// <summary>
	/// A tool or helper at the tools' spot, with a collider of its size for touches and its bounds,
	/// kept on screen by the step's corners.
	/// </summary>
	static T PlanterTool<T>(PlanterStep step, string name, float width, float height) where T : MonoBehaviour
	{
		BoxCollider box = PlanterArea(step.transform, name, width, height);
		box.transform.localPosition = new Vector3(-350f, 100f, -10f);
		T tool = box.gameObject.AddComponent<T>();
		Transform bottomLeft = step.transform.Find("BottomLeft");
		if (bottomLeft == null) bottomLeft = Child("BottomLeft", step.transform, -512f, -384f).transform;
		Transform topRight = step.transform.Find("TopRight");
		if (topRight == null) topRight = Child("TopRight", step.transform, 512f, 384f).transform;
		foreach (string field in new[] { "boundsCollider", "bottomLeftToolConstrain", "topRightToolConstrain" })
		{
			System.Reflection.FieldInfo info = typeof(T).GetField(field);
			if (info != null) info.SetValue(tool, field == "boundsCollider" ? (object)box : field[0] == 'b' ? bottomLeft : topRight);
		}
		return tool;
	}

	/// <summary>
	/// A box collider of the size, on a new child below the middle (or on the parent when no name
	/// is given). It is deep, as the steps test overlaps in x and y only.
	/// </summary>
	static BoxCollider PlanterArea(Transform parent, string name, float width, float height)
	{
		GameObject go = name == null ? parent.gameObject : Child(name, parent, 0f, -120f);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 200f);
		return box;
	}

	static Seedling PlanterSeedling(Transform step, float x, float y)
	{
		GameObject go = Child("Seedling", step, x, y, -6f);
		Seedling seedling = go.AddComponent<Seedling>();
		seedling.boundsCollider = PlanterArea(go.transform, null, 80f, 80f);
		seedling.seed = Child("Seed", go.transform, 0f, -30f);
		return seedling;
	}

	/// <summary>The hidden dirt a digging tool carries on its blade.</summary>
	static GameObject PlanterDirtSprite(Transform tool)
	{
		GameObject dirt = Object.Instantiate(Resources.Load("Prefabs/Planter/Dirt")) as GameObject;
		dirt.name = "DirtSprite";
		dirt.transform.parent = tool;
		dirt.SetActive(false);
		return dirt;
	}

	/// <summary>A hidden tap hint at the world position.</summary>
	static Tap PlanterHint(Transform tutorial, string name, Vector3 position)
	{
		Tap tap = Hint(Child(name, tutorial));
		tap.transform.position = new Vector3(position.x, position.y, tutorial.position.z);
		tap.gameObject.SetActive(false);
		return tap;
	}

	/// <summary>
	/// The Neighbor scene: NeighborController (with its FadeWait) and NeighborGameController on one
	/// object, the neighbour and background parents, three lanes of 280 from top to bottom with their
	/// colliders and bursts, the vase, the basket's six slots, the dialogs and popups, the map
	/// button and the two tutorial helpers with the drag and tap hints. The interface sits in front
	/// (z -100), the basket at z -50, the lanes behind (z 10), as the dragged flower's forward
	/// raycast needs.
	/// </summary>
	static void Neighbor()
	{
		GameObject cam = SceneCamera();

		// Awake of the game controller, the bursts and the lose clouds reads their wiring, so they
		// are built inactive and woken at the end.
		GameObject controller = new GameObject("NeighborController");
		controller.SetActive(false);
		controller.AddComponent<FadeWait>();
		NeighborController neighbor = controller.AddComponent<NeighborController>();
		NeighborGameController game = controller.AddComponent<NeighborGameController>();
		neighbor.gameController = game;
		neighbor.backgroundParent = Child("Background", null, 0f, 0f, 100f).transform;
		game.neighborParent = Child("NeighborParent", null, 0f, -100f).transform;
		game.winBurstParticleParent = Child("WinBurst", null, 0f, 100f, -20f).transform;

		game.regionParent = Child("Lanes", null, 0f, 0f, 10f).transform;
		game.regionParent.gameObject.SetActive(false);
		game.regions = new Region[3];
		game.cloudParent = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			Region lane = Child("Lane" + "ABC"[i], game.regionParent, -300f + i * 300f, 0f).AddComponent<Region>();
			lane.start = Child("Start", lane.transform, 0f, 340f).transform;
			lane.end = Child("End", lane.transform, 0f, 60f).transform;
			Child("Collider", Child("Area", lane.transform).transform, 0f, 200f).AddComponent<BoxCollider>().size = new Vector3(260f, 320f, 1f);
			lane.highlight = Child("Highlight", lane.transform, 0f, 200f);
			lane.burst = NeighborBurst("Burst", lane);
			lane.whiteBurst = NeighborBurst("WhiteBurst", lane);
			game.regions[i] = lane;
			game.cloudParent[i] = lane.transform;
		}

		game.vase = Child("Vase", null, 380f, -150f).AddComponent<Vase>();
		game.vase.transforms = new Transform[6];
		for (int i = 0; i < 6; i++) game.vase.transforms[i] = Child("Flower" + (i + 1), game.vase.transform, -50f + i * 20f, 40f).transform;
		game.vase.leaves = Child("Leaves", game.vase.transform);
		game.vase.wiltedFlowers = new GameObject[3];
		for (int i = 0; i < 3; i++) (game.vase.wiltedFlowers[i] = Child("Wilted" + (i + 1), game.vase.transform)).SetActive(false);
		game.wiltedFlowers = game.vase.wiltedFlowers;
		game.rainbow = Child("Rainbow", null, 0f, 200f, 5f).AddComponent<Rainbow>();
		game.rainbow.gameObject.SetActive(false);
		game.youLoseClouds = Child("YouLoseClouds", null, 0f, 200f, -10f).AddComponent<YouLoseClouds>();
		game.youLoseClouds.gameObject.SetActive(false);
		game.youLoseClouds.clouds = new YouLoseCloud[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject cloud = Child("Cloud" + (i + 1), game.youLoseClouds.transform, -300f + i * 300f, 0f);
			cloud.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
			game.youLoseClouds.clouds[i] = cloud.AddComponent<YouLoseCloud>();
		}

		GameObject basket = Child("Basket", null, 0f, -320f, -50f);
		neighbor.basket = game.neighborBasket = basket.AddComponent<NeighborBasket>();
		neighbor.basket.slots = new NeighborBasketSlot[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject slot = Child("Slot" + (i + 1), basket.transform, -250f + i * 100f, 0f);
			slot.AddComponent<BoxCollider>().size = new Vector3(90f, 90f, 1f);
			neighbor.basket.slots[i] = slot.AddComponent<NeighborBasketSlot>();
		}

		GameObject ui = Child("UI", null, 0f, 0f, -100f);
		neighbor.mapButton = Button("MapButton", ui.transform, 420f, 320f, controller, "MapClicked");
		game.coinDisplay = Child("CoinDisplay", ui.transform, -420f, 320f).AddComponent<CoinDisplay>();
		game.coinDisplay.coinsLabel = Child("Coins", game.coinDisplay.transform).AddComponent<tk2dTextMesh>();
		game.messageDisplay = Child("MessageDisplay", ui.transform, 0f, 0f).AddComponent<MessageDisplay>();
		game.messageDisplay.label = Child("Text", game.messageDisplay.transform).AddComponent<tk2dTextMesh>();
		game.messageDisplay.gameObject.SetActive(false);
		game.itsYourTurnPopup = Child("ItsYourTurnPopup", ui.transform);
		Button("CloseButton", game.itsYourTurnPopup.transform, 0f, -60f, controller, "ItsYourTurnPopupCloseClicked");
		game.itsYourTurnPopup.SetActive(false);

		neighbor.missingColorsBlocker = Child("MissingColorsBlocker", ui.transform, 0f, 0f, 10f);
		neighbor.missingColorsBlocker.SetActive(false);
		neighbor.missingColorsPopup = Child("MissingColorsPopup", ui.transform);
		neighbor.missingColorsLabel = Child("Label", neighbor.missingColorsPopup.transform).AddComponent<tk2dTextMesh>();
		Button("CloseButton", neighbor.missingColorsPopup.transform, 0f, -100f, controller, "MissingColorsPopupCloseClicked");
		neighbor.missingColorsPopup.SetActive(false);

		neighbor.confirmExitPopup = Child("ConfirmExitPopup", ui.transform).AddComponent<ConfirmExitPopup>();
		Button("YesButton", neighbor.confirmExitPopup.transform, -100f, -60f, neighbor.confirmExitPopup.gameObject, "YesClicked");
		Button("NoButton", neighbor.confirmExitPopup.transform, 100f, -60f, neighbor.confirmExitPopup.gameObject, "NoClicked");
		neighbor.confirmExitPopup.gameObject.SetActive(false);

		game.youWinDialog = Child("YouWinDialog", ui.transform).AddComponent<YouWinDialog>();
		game.youWinDialog.nameLabel = Child("Name", game.youWinDialog.transform, 0f, 100f).AddComponent<tk2dTextMesh>();
		Button("CloseButton", game.youWinDialog.transform, 0f, -100f, game.youWinDialog.gameObject, "CloseClicked");
		game.youWinDialog.gameObject.SetActive(false);
		game.youLoseDialog = Child("YouLoseDialog", ui.transform).AddComponent<YouLoseDialog>();
		game.youLoseDialog.nameLabel = Child("Name", game.youLoseDialog.transform, 0f, 100f).AddComponent<tk2dTextMesh>();
		GameObject retry = Button("RetryButton", game.youLoseDialog.transform, -100f, -100f, controller, "PlayAgainClicked");
		GameObject home = Button("GoToMapButton", game.youLoseDialog.transform, 100f, -100f, controller, "GoHomeClicked");
		game.youLoseDialog.gameObject.SetActive(false);

		game.outOfFlowersPopupBlocker = Child("OutOfFlowersBlocker", ui.transform, 0f, 0f, 10f);
		game.outOfFlowersPopupBlocker.SetActive(false);
		game.outOfFlowersPopup = Child("OutOfFlowersPopup", ui.transform).AddComponent<OutOfFlowersPopup>();
		game.outOfFlowersPopup.playAgainPrice = Child("Price", game.outOfFlowersPopup.transform, -100f, -60f).AddComponent<tk2dTextMesh>();
		Button("PlayAgainButton", game.outOfFlowersPopup.transform, -100f, -100f, game.outOfFlowersPopup.gameObject, "PlayAgain");
		Button("GoHomeButton", game.outOfFlowersPopup.transform, 100f, -100f, game.outOfFlowersPopup.gameObject, "GoHome");
		game.outOfFlowersPopup.gameObject.SetActive(false);

		// The tutorial's drag hints run from the first three slots to their lanes; its map tap
		// points at the win dialog's close button.
		Transform tutorials = Child("Tutorials", null, 0f, 0f, -200f).transform;
		neighbor.tutorialHelperFourth = Child("TutorialHelperFourth", tutorials).AddComponent<TutorialHelperFourth>();
		TutorialHelperEighth eighth = Child("TutorialHelperEighth", tutorials).AddComponent<TutorialHelperEighth>();
		Steps(eighth, "tapMap", "dragRegionA", "dragRegionB", "dragRegionC");
		eighth.neighborGameController = game;
		eighth.slot1 = neighbor.basket.slots[0];
		eighth.slot2 = neighbor.basket.slots[1];
		eighth.slot3 = neighbor.basket.slots[2];
		eighth.mapButton = neighbor.mapButton;
		eighth.youWinDialog = game.youWinDialog.gameObject;
		eighth.retryButton = retry;
		eighth.goToMapButton = home;
		eighth.tapMap.transform.localPosition = new Vector3(0f, -100f, 0f);
		eighth.mapTap = Hint(eighth.tapMap);
		eighth.regionADrag = NeighborDrag(eighth.dragRegionA, eighth.slot1.transform, game.regions[0]);
		eighth.regionBDrag = NeighborDrag(eighth.dragRegionB, eighth.slot2.transform, game.regions[1]);
		eighth.regionCDrag = NeighborDrag(eighth.dragRegionC, eighth.slot3.transform, game.regions[2]);
		neighbor.tutorialHelperEighth = eighth;

		game.regionParent.gameObject.SetActive(true);
		controller.SetActive(true);
	}

	/// <summary>A lane's burst: a glow with a collider as wide as the lane, sweeping from its start to its end.</summary>
	static Burst NeighborBurst(string name, Region lane)
	{
		Burst burst = Child(name, lane.transform).AddComponent<Burst>();
		burst.start = Child("Start", burst.transform, 0f, 340f).transform;
		burst.end = Child("End", burst.transform, 0f, 60f).transform;
		GameObject glow = Child("Glow", burst.transform);
		burst.glow = glow.AddComponent<tk2dSprite>();
		burst.boundsCollider = glow.AddComponent<BoxCollider>();
		burst.boundsCollider.size = new Vector3(260f, 120f, 1f);
		return burst;
	}

	/// <summary>A drag hint under the step layer: a finger from the slot to the middle of the lane.</summary>
	static Drag NeighborDrag(GameObject layer, Transform slot, Region lane)
	{
		Drag drag = Child("Drag", layer.transform).AddComponent<Drag>();
		drag.finger = Child("Finger", drag.transform).transform;
		drag.from = slot;
		drag.to = lane.highlight.transform;
		return drag;
	}

	/// <summary>The scene's camera, one world unit a pixel, taking touches; tk2d's native resolution is the screen's.</summary>
	static GameObject SceneCamera()
	{
		GameObject cam = new GameObject("Camera");
		cam.transform.localPosition = new Vector3(0f, 0f, -1000f);
		cam.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
		cam.AddComponent<UICamera>();
		cam.AddComponent<tk2dCamera>();
		cam.AddComponent<NativeResolutionSetter>();
		return cam;
	}

	static GameObject Child(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Keeps a button placed for 4:3 at the same margin from the screen's side at 3:2 and 16:9, the
	/// screen's height being one world unit a pixel.
	/// </summary>
	static GameObject AtSide(GameObject button)
	{
		Vector3 p = button.transform.localPosition;
		float side = p.x < 0f ? -1f : 1f;
		float margin = Screen.height * 2f / 3f - side * p.x;
		button.SetActive(false);
		VariablePosition variable = button.AddComponent<VariablePosition>();
		variable.position4_3 = p;
		variable.position3_2 = new Vector3(side * (Screen.height * 3f / 4f - margin), p.y, p.z);
		variable.position16_9 = new Vector3(side * (Screen.height * 8f / 9f - margin), p.y, p.z);
		button.SetActive(true);
		return button;
	}

	/// <summary>A button as NGUI has it: a collider, and a UIButtonMessage calling functionName on the target.</summary>
	static GameObject Button(string name, Transform parent, float x, float y, GameObject target, string functionName)
	{
		GameObject go = Child(name, parent, x, y);
		Clickable(go, 100f, 100f, target, functionName);
		return go;
	}

	static void Clickable(GameObject go, float width, float height, GameObject target, string functionName)
	{
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1f);
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
	}

	/// <summary>A plot of 200 by 150: the empty look, and the planted look holding the signs and six slots.</summary>
	static GardenPlot GardenPlotAt(Transform sector, int index, GameObject expandedPlot)
	{
		bool top = index < 4;
		GameObject go = Child("Plot" + (index + 1), sector, top ? -384f + index * 256f : -256f + (index - 4) * 256f, top ? 60f : -180f);
		go.AddComponent<BoxCollider>().size = new Vector3(200f, 150f, 1f);
		GardenPlot plot = go.AddComponent<GardenPlot>();
		plot.expandedPlotPrefab = expandedPlot;
		plot.plotWithNoFlowers = Child("Empty", go.transform);
		plot.plotWithFlowers = Child("Planted", go.transform);
		plot.plotWithFlowers.SetActive(false);
		Transform planted = plot.plotWithFlowers.transform;
		plot.smallSign = Child("SmallSign", planted, 0f, -60f);
		plot.smallColor = Child("Color", plot.smallSign.transform).AddComponent<tk2dSprite>();
		plot.largeSign = Child("LargeSign", planted, 0f, -60f);
		plot.largeColor = Child("Color", plot.largeSign.transform).AddComponent<tk2dSprite>();
		plot.specialSign = Child("SpecialSign", planted, 0f, -60f);
		plot.specialColor = Child("Color", plot.specialSign.transform).AddComponent<tk2dSprite>();
		plot.specialColor2 = Child("Color2", plot.specialSign.transform).AddComponent<tk2dSprite>();
		plot.slots = new GardenPlotSlot[6];
		for (int i = 0; i < 6; i++)
		{
			GardenPlotSlot slot = Child("Slot" + (i + 1), planted, -60f + (i % 3) * 60f, i < 3 ? 30f : -20f).AddComponent<GardenPlotSlot>();
			slot.hole = Child("Hole", slot.transform);
			slot.plotFill = Child("Fill", slot.transform);
			slot.plotFill.SetActive(false);
			plot.slots[i] = slot;
		}
		return plot;
	}

	/// <summary>An inactive child of the helper for each named GameObject field, wired to it.</summary>
	static void Steps(MonoBehaviour helper, params string[] fields)
	{
		foreach (string field in fields)
		{
			GameObject step = Child(field, helper.transform);
			step.SetActive(false);
			helper.GetType().GetField(field).SetValue(helper, step);
		}
	}

	/// <summary>
	/// The fields the plot tutorials share: a layer for each raised plot and for the play button,
	/// each with its tap hint.
	/// </summary>
	static void PlotSteps(MonoBehaviour helper, Transform[] raised, Transform playButton)
	{
		Steps(helper, "tapFlowers1", "tapFlowers2", "tapFlowers3", "tapPlay");
		System.Type type = helper.GetType();
		for (int i = 1; i <= 3; i++)
		{
			type.GetField("plot" + i).SetValue(helper, raised[i - 1]);
			type.GetField("plot" + i + "Tap").SetValue(helper, Hint((GameObject)type.GetField("tapFlowers" + i).GetValue(helper)));
		}
		type.GetField("playButton").SetValue(helper, playButton);
		type.GetField("playTap").SetValue(helper, Hint((GameObject)type.GetField("tapPlay").GetValue(helper)));
	}

	/// <summary>A tap hint from the game's prefab, under the step layer.</summary>
	static Tap Hint(GameObject layer)
	{
		GameObject tap = Object.Instantiate(Resources.Load("Prefabs/Tutorial/Tap")) as GameObject;
		tap.name = "Tap";
		tap.transform.parent = layer.transform;
		return tap.GetComponent<Tap>();
	}

	/// <summary>
	/// Makes the whole screen of the step layer clickable for the helper's OnClick, and adds Lily's
	/// speech bubble to it.
	/// </summary>
	static TutorialSpeechBubble Bubble(GameObject layer, GameObject helper)
	{
		Clickable(layer, Screen.width, Screen.height, helper, "OnClick");
		TutorialSpeechBubble bubble = Child("SpeechBubble", layer.transform, 0f, 200f).AddComponent<TutorialSpeechBubble>();
		bubble.textMesh = Child("Text", bubble.transform).AddComponent<tk2dTextMesh>();
		bubble.tapAnywhereToContinue = Child("TapAnywhereToContinue", bubble.transform, 0f, -60f);
		return bubble;
	}
}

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
	}

	/// <summary>
	/// The Garden: the camera, GardenController (with its FadeWait), eight sectors of seven plots,
	/// the garden UI's buttons, the basket, the decorations won from neighbours, and the tutorial
	/// helpers with their step objects and hints. One world unit is a pixel, as under tk2d.
	/// </summary>
	static void Garden()
	{
		GameObject cam = new GameObject("Camera");
		cam.transform.localPosition = new Vector3(0f, 0f, -1000f);
		cam.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
		cam.AddComponent<UICamera>();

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
		garden.leftButton = Button("LeftButton", ui.transform, -460f, 0f, controller, "LeftClicked");
		garden.rightButton = Button("RightButton", ui.transform, 460f, 0f, controller, "RightClicked");
		garden.mapButton = Button("MapButton", ui.transform, 420f, -320f, controller, "MapClicked");
		garden.marketButton = Button("MarketButton", ui.transform, -420f, -320f, controller, "MarketClicked");
		garden.mysteryFlowerButton = Button("MysteryFlowerButton", ui.transform, -420f, 300f, controller, "MysteryFlowerClicked");
		garden.mysteryFlowerPriceLabel = Child("Price", garden.mysteryFlowerButton.transform, 0f, -50f).AddComponent<tk2dTextMesh>();
		Button("VideoButton", ui.transform, 420f, 300f, controller, "WatchVideoClicked");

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
	}

	/// <summary>
	/// The Map: the camera, MapController (with its FadeWait, and the Map that pans the camera) on a
	/// collider the size of the map that takes the drags, the home and the twelve neighbours'
	/// houses, the conversation under the camera, and the tutorial's two map steps with their hints.
	/// </summary>
	static void Map()
	{
		GameObject cam = new GameObject("Camera");
		cam.transform.localPosition = new Vector3(0f, 0f, -1000f);
		cam.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
		cam.AddComponent<UICamera>();

		// The map is two screens wide and high, centred on the origin.
		Transform houses = new GameObject("Houses").transform;
		GameObject controller = Child("MapController", null, 0f, 0f, 10f);
		controller.AddComponent<FadeWait>();
		controller.AddComponent<BoxCollider>().size = new Vector3(2 * Screen.width, 2 * Screen.height, 1f);
		MapController map = controller.AddComponent<MapController>();
		map.map = controller.AddComponent<Map>();
		map.map.camera = cam.AddComponent<tk2dCamera>();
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
			for (int i = 0; i < 3; i++) house.colorIndicator.sprites[i] = Child("Color" + (i + 1), house.colorIndicator.transform, -40f + i * 40f).AddComponent<tk2dSprite>();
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

	static GameObject Child(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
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

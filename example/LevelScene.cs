/*
 * Builds every object of one level scene from a level number, wiring components together by
 * assigning fields. BuildLevel sets up the overhead camera, floor, table and nine food objects. It
 * then builds the interface under UI Root and passes the shared message box, HUD and manager to
 * the store, before the wave, trap, weapon, pause, game over and developer parts are built. The
 * level number sets only the kill target, the waves per pattern and how many rat kinds a wave
 * allows. Rat, trap and effect templates are made once here and stored on the managers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level: a 20 by 12 table whose top is at y = 0, food around the cheese in the middle, rats coming
/// in at the corners and leaving at the sides, and the level's interface.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Eight food spots around the cheese at the origin, all at y = 0 and inside the table's box,
	/// which spans x from -10 to 10 and z from -6 to 6. They become Food1 to Food8 in array order.
	/// </summary>
	private static readonly Vector3[] FoodPositions =
	{
		new Vector3(-2f, 0f, -1.5f), new Vector3(2f, 0f, -1.5f), new Vector3(-2f, 0f, 1.5f), new Vector3(2f, 0f, 1.5f),
		new Vector3(-4f, 0f, 0f), new Vector3(4f, 0f, 0f), new Vector3(0f, 0f, -3f), new Vector3(0f, 0f, 3f)
	};

	/// <summary>
	/// The message box is built before the store, pause and game over screens, which all share it.
	/// The HUD is built before the store, because the store's purchase callback targets it.
	/// </summary>
	private static void BuildLevel(int level)
	{
		// The camera sits 20 units above the table centre, and the 90 degree turn about x points
		// it straight down at the table.
		GameObject camera = Make("Main Camera", null, new Vector3(0f, 20f, 0f), "MainCamera");
		camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		camera.AddComponent<Camera>();
		camera.AddComponent<TapRecognizer>().SendToSelection = true;
		ScreenCapture01 capture = camera.AddComponent<ScreenCapture01>();
		capture.resWidth = 800;
		capture.resHeight = 600;
		camera.AddComponent<ScreenCapture02>().captureKey = "p";

		// A 1 thick box centred 1.5 below zero has its top at y = -1, exactly where the table's
		// underside ends.
		Box(Make("Floor", null, new Vector3(0f, -1.5f, 0f)), new Vector3(60f, 1f, 60f), Vector3.zero, false);
		GameObject tableGO = Make("Table", null, Vector3.zero, "Table");
		// A centre offset of -0.5 on a 1 thick box puts the table's top face at y = 0, the height
		// of the food, rats and entry points.
		Box(tableGO, new Vector3(20f, 1f, 12f), new Vector3(0f, -0.5f, 0f), false);
		tableGO.AddComponent<Table>().TapClip = Clip("TableTap");
		// Food and cheese get the same collider and Food component, so only the tag tells them
		// apart.
		for (int i = 0; i < FoodPositions.Length; i++)
			FoodItem("Food" + (i + 1), FoodPositions[i], Tags.FoodItem);
		FoodItem("Cheese", Vector3.zero, Tags.Cheese);

		Transform ui = Make("UI Root", null, InterfaceX).transform;
		MessageBox messageBox = BuildMessageBox(ui);
		GameLevelManager manager = Make("GameLevelManager").AddComponent<GameLevelManager>();
		// The kill target rises by one per level: level 1 needs 6 kills, level 30 needs 35.
		manager.levelInfo = new LevelInfo { minRatsKillCount = 5 + level };
		manager.CoinsPerFoodItem = 25;
		manager.gameObject.AddComponent<TapRecognizer>();
		manager.gameObject.AddComponent<SwipeRecognizer>();
		HUD hud = BuildHud(ui);
		// The store takes the message box, HUD and manager built above, so those lines must stay
		// ahead of this one.
		manager.Store = BuildStore(ui, messageBox, hud, manager);
		manager.NotificationsManager = BuildNotifications(ui);

		BuildWaves(level);
		BuildTraps(ui);
		BuildWeapons(camera.transform);
		BuildPauseScreen(ui, messageBox);
		BuildGameOver(ui, messageBox);
		BuildDeveloperTools(ui);
	}

	/// <summary>
	/// Each food item is a non-trigger 0.6 cube centred on its position, so it reaches 0.3 below
	/// and above the table top.
	/// </summary>
	private static void FoodItem(string name, Vector3 position, string tag)
	{
		GameObject food = Make(name, null, position, tag);
		Box(food, new Vector3(0.6f, 0.6f, 0.6f), Vector3.zero, false);
		food.AddComponent<Food>();
	}

	#region Rats and waves

	/// <summary>
	/// Entry points sit at the four table corners, 0.5 in from each edge, and exit points sit at
	/// the middle of each side, 0.2 in. The generator gets three identical wave patterns. The
	/// health and score popups are built once and shared by all six rat templates.
	/// </summary>
	private static void BuildWaves(int level)
	{
		GameObject go = Make("RatWaves");
		RatWaveGenerator generator = go.AddComponent<RatWaveGenerator>();
		generator.EntryPointHead = Make("EntryPoints").transform;
		generator.ExitPointHead = Make("ExitPoints").transform;
		generator.EntryPointList = Points(generator.EntryPointHead, "Entry", new Vector3(-9.5f, 0f, -5.5f), new Vector3(9.5f, 0f, -5.5f),
		                                  new Vector3(-9.5f, 0f, 5.5f), new Vector3(9.5f, 0f, 5.5f));
		generator.ExitPointList = Points(generator.ExitPointHead, "Exit", new Vector3(0f, 0f, -5.8f), new Vector3(0f, 0f, 5.8f),
		                                 new Vector3(-9.8f, 0f, 0f), new Vector3(9.8f, 0f, 0f));

		// Each wave brings one rat; the later levels let more kinds of rat come.
		int kinds = System.Math.Min(6, 1 + (level - 1) / 5);
		// Worked values: level 1 gives 1 rat kind and 3 waves per pattern, level 6 gives 2 kinds
		// and 5 waves, and level 30 gives 6 kinds and 13 waves, the integer divisions rounding
		// down.
		generator.WavePatternList = new List<WavePattern>();
		for (int p = 0; p < 3; p++)
		{
			WavePattern pattern = new WavePattern();
			// Clearing first leaves the new pattern holding only the waves added in this loop.
			pattern.WaveInfo.Clear();
			for (int w = 0; w < 3 + level / 3; w++)
			{
				Wave wave = new Wave { StartPointRangeFrom = 1f, StartPointRangeTo = 4f, MinDuration = 0.5f, MaxDuration = 1.5f };
				// The first kinds flags are set and the rest cleared: with kinds 2, slots 0 and 1
				// are true and slots 2 to 5 false.
				for (int k = 0; k < 6; k++)
					wave.Rats[k] = k < kinds;
				pattern.WaveInfo.Add(wave);
			}
			generator.WavePatternList.Add(pattern);
		}

		// The health label starts with its position tween off and a one second timed destroy, and
		// every rat gets it as HelthPref.
		GameObject health = Engine.Prefab(Make("HealthLabel"));
		Health label = health.AddComponent<Health>();
		label.Label = health.AddComponent<UILabel>();
		label.Tween = Tween<TweenPosition>(health, 0.5f);
		label.Tween.enabled = false;
		Timed(health, 1f);

		// Each rat also stores this score popup as its tap hit effect.
		GameObject score = Engine.Prefab(Make("ScorePopup"));
		score.AddComponent<Renderer>();
		Score popup = score.AddComponent<Score>();
		popup.movingSpeed = 4f;
		popup.fadingSpeed = 1f;

		// Speeds run from 1 for HoodRat to 2.5 for SpeedyRat, and only SoldierRat has a damage
		// factor of 150 rather than 100.
		RatWaveManager waves = go.AddComponent<RatWaveManager>();
		waves.timeBetweenWaves = 3f;
		waves.RegularRat = RatPrefab("RegularRat", RatType.RegularRat, 1.5f, 100, health, score);
		waves.PackRat = RatPrefab("PackRat", RatType.PackRat, 1.5f, 100, health, score);
		waves.SpeedyRat = RatPrefab("SpeedyRat", RatType.SpeedyRat, 2.5f, 100, health, score);
		waves.SoldierRat = RatPrefab("SoldierRat", RatType.SoldierRat, 1.2f, 150, health, score);
		waves.SmartyRat = RatPrefab("SmartyRat", RatType.SmartyRat, 1.8f, 100, health, score);
		waves.HoodRat = RatPrefab("HoodRat", RatType.HoodRat, 1f, 100, health, score);
	}

	/// <summary>
	/// Makes one child of head per position, named name plus a 1-based index, and returns their
	/// transforms in argument order.
	/// </summary>
	private static List<Transform> Points(Transform head, string name, params Vector3[] positions)
	{
		List<Transform> points = new List<Transform>();
		for (int i = 0; i < positions.Length; i++)
			points.Add(Make(name + (i + 1), head, positions[i]).transform);
		return points;
	}

	/// <summary>
	/// The trigger box is 0.5 tall and lifted 0.25, so its bottom rests on the table top. Only
	/// PackRat gets the PackRat component; the conditional stores either result in a Rat variable,
	/// so PackRat converts to Rat and every setting below applies to both.
	/// </summary>
	private static GameObject RatPrefab(string name, RatType type, float speed, int damageFactor, GameObject health, GameObject score)
	{
		GameObject go = Make(name, null, Vector3.zero, Tags.RatTag);
		Box(go, new Vector3(0.6f, 0.5f, 0.6f), new Vector3(0f, 0.25f, 0f), true);
		go.AddComponent<Rigidbody>().isKinematic = true;
		Renderer body = go.AddComponent<Renderer>();
		Rat rat = type == RatType.PackRat ? go.AddComponent<PackRat>() : go.AddComponent<Rat>();
		rat.RatType = type;
		rat.Speed = speed;
		rat.Acceleration = 8f;
		rat.AngularSpeed = 120f;
		rat.DamageFactor = damageFactor;
		// Each trap has its own timing set. The glue entry leaves ReactionDelayForTrap unset,
		// while the spring and firecracker entries set it to 0.1 and 1.
		rat.SpringTrapData = new TrapData { ReactionDelayForTrap = 0.1f, ReactionDelayForRat = 0.2f, DelayForTrapDestroy = 2f };
		rat.GlueTrapData = new TrapData { ReactionDelayForRat = 0.5f, DelayForTrapDestroy = 3f };
		rat.FireCrackerData = new TrapData { ReactionDelayForRat = 0.3f, ReactionDelayForTrap = 1f, DelayForTrapDestroy = 2f };
		rat.RatRenderer = new List<Renderer> { body };
		rat.SpawnClip = Clip("RatSpawn");
		rat.TapClip = Clip("RatSqueak");
		rat.GrabingFoodClip = Clip("RatGrab");
		rat.NavAgent = go.AddComponent<NavMeshAgent>();
		rat.RatAnimator = go.AddComponent<Animator>();
		rat.HelthPref = health;
		rat.HelthPoint = Make("HealthPoint", go.transform, new Vector3(0f, 1f, 0f)).transform;

		// The swipe and spring hit effects get a half second timed destroy, while the RMP and MP3
		// effects are inactive children of the rat itself.
		RatVfxPlayer vfx = go.AddComponent<RatVfxPlayer>();
		vfx.Target = go.transform;
		vfx.RatRenderer = body;
		vfx.TapHitVFX = score;
		vfx.SwipeHitVFX = Engine.Prefab(Make("SwipeHit"));
		Timed(vfx.SwipeHitVFX, 0.5f);
		vfx.SpringTrapVFX = Engine.Prefab(Make("SpringHit"));
		Timed(vfx.SpringTrapVFX, 0.5f);
		vfx.RMPVFX = Make("RMPAsh", go.transform, 0f, false);
		vfx.MP3VFX = Make("MP3Notes", go.transform, 0f, false);
		go.AddComponent<GUIHealthBar>();
		return Engine.Prefab(go);
	}

	#endregion

	#region Traps and weapons

	/// <summary>
	/// The manager object goes to layer 11 and gets a disabled 60 by 60 box, 0.2 thick and centred
	/// 3 above the table. Each trap is built through TrapPrefab, given its own parts and stored on
	/// the manager as a GameObject.
	/// </summary>
	private static void BuildTraps(Transform ui)
	{
		GameObject go = Make("TrapManager");
		go.layer = 11;
		Box(go, new Vector3(60f, 0.2f, 60f), new Vector3(0f, 3f, 0f), false).enabled = false;
		TrapManager traps = go.AddComponent<TrapManager>();

		SpringTrap spring = TrapPrefab<SpringTrap>("SpringTrap", Tags.RatTrap);
		spring.RatTrapIron = Make("Iron", spring.transform);
		spring.SpringTapSpeed = 0.3f;
		traps.SpringTrap = spring.gameObject;
		traps.GlueTrap = TrapPrefab<GlueTrap>("GlueTrap", Tags.RatTrap).gameObject;

		// The mine's sphere trigger starts disabled at radius 0.1, beside the disabled box
		// TrapPrefab added, and its explosion child starts inactive.
		LandMine mine = TrapPrefab<LandMine>("LandMine", Tags.RatTrap);
		SphereCollider blast = mine.gameObject.AddComponent<SphereCollider>();
		blast.radius = 0.1f;
		blast.isTrigger = true;
		blast.enabled = false;
		mine.ExplosionEffect = Make("Explosion", mine.transform, 0f, false);
		mine.DelayForLandMineToDestroy = 1.5f;
		traps.LandMine = mine.gameObject;

		// The firecracker is tagged FireCracker rather than RatTrap, and it also carries a
		// Renderer and the Food component the food items carry.
		FireCracker cracker = TrapPrefab<FireCracker>("FireCracker", Tags.FireCracker);
		cracker.gameObject.AddComponent<Renderer>();
		cracker.gameObject.AddComponent<Food>();
		cracker.Spark = Make("Spark", cracker.transform);
		cracker.FireCrackerExplotion = Make("CrackerExplosion", cracker.transform, 0f, false);
		cracker.ExplosionSound = Clip("CrackerBang");
		traps.FireCracker = cracker.gameObject;

		// The description panel and placement timer start hidden. Within the panel, PlaceTrap is
		// shown and PlaceOnTable is hidden.
		traps.TrapDescriptionPanel = Make("TrapDescription", ui, 0f, false).AddComponent<TrapDescriptionPanel>();
		traps.TrapDescriptionPanel.TrapStartPannel = Make("PlaceTrap", traps.TrapDescriptionPanel.transform);
		traps.TrapDescriptionPanel.TrapErrorPannel = Make("PlaceOnTable", traps.TrapDescriptionPanel.transform, 0f, false);
		traps.LoadingSlider = Make("PlacementTimer", ui, 0f, false).AddComponent<LoadingSlider>();
		traps.LoadingSlider.Slider = traps.LoadingSlider.gameObject.AddComponent<UISlider>();
	}

	/// <summary>
	/// Corner i takes x -0.35 when i is below 2 and z -0.35 when i is even, giving (-0.35, -0.35),
	/// (-0.35, 0.35), (0.35, -0.35) and (0.35, 0.35). The trap component is returned so callers can
	/// set their type's own fields.
	/// </summary>
	private static T TrapPrefab<T>(string name, string tag) where T : RatTrap
	{
		GameObject go = Make(name, null, Vector3.zero, tag);
		Box(go, new Vector3(0.8f, 0.4f, 0.8f), Vector3.zero, true).enabled = false;
		T trap = go.AddComponent<T>();
		trap.TrapClip = Clip(name + "Snap");
		trap.DamageFactor = 200f;
		trap.Boundries = new Transform[4];
		for (int i = 0; i < 4; i++)
			trap.Boundries[i] = Make("Corner" + (i + 1), go.transform, new Vector3(i < 2 ? -0.35f : 0.35f, 0f, i % 2 == 0 ? -0.35f : 0.35f)).transform;
		Engine.Prefab(go);
		return trap;
	}

	/// <summary>
	/// The RMP spawns one unit above the cheese, and the MP3 spawns 0.5 up and 4 toward negative z.
	/// </summary>
	private static void BuildWeapons(Transform camera)
	{
		WeaponManager weapons = Make("WeaponManager").AddComponent<WeaponManager>();
		weapons.camTransform = camera;
		weapons.rmpSpawnPoint = Make("RMPSpawnPoint", null, new Vector3(0f, 1f, 0f)).transform;
		weapons.MP3SpawnPoint = Make("MP3SpawnPoint", null, new Vector3(0f, 0.5f, -4f)).transform;

		RMP rmp = Engine.Prefab(Make("RMPBlast")).AddComponent<RMP>();
		rmp.Effect = Make("Blast", rmp.transform);
		rmp.ExplosionClip = Clip("RMPBlast");
		weapons.rmpExplosionEffect = rmp.gameObject;

		MP3 mp3 = Engine.Prefab(Make("MP3Player")).AddComponent<MP3>();
		mp3.Effect = Make("Notes", mp3.transform);
		mp3.MusicClip = Clip("MP3Music");
		weapons.MP3Player = mp3.gameObject;
	}

	#endregion

	#region Interface

	/// <summary>
	/// HUDComponent and the background start inactive. The tray holds the store button and six
	/// weapon buttons, each with a child Count label. The kill count's scale and colour tweens
	/// start disabled.
	/// </summary>
	private static HUD BuildHud(Transform ui)
	{
		HUD hud = Make("HUD", ui).AddComponent<HUD>();
		Atlas(hud, "HUD");
		hud.BackGroundImage = Make("Background", hud.transform, 0f, false);
		Transform shown = Make("HUDComponent", hud.transform, 0f, false).transform;
		hud.HUDComponent = shown.gameObject;
		hud.foodRemainingProgress = Make("FoodBar", shown).AddComponent<UIProgressBar>();
		hud.ratsKilledCountLabel = Label("KillCount", shown, "0");
		Tween<TweenScale>(hud.ratsKilledCountLabel.gameObject, 0.3f).enabled = false;
		Tween<TweenColor>(hud.ratsKilledCountLabel.gameObject, 0.3f).enabled = false;
		hud.targetRatsLabel = Label("Target", shown);
		hud.SpawnNextWaveButtonObject = Make("SpawnNextWave", shown, 0f, false);
		hud.PauseButton = Button("Pause", shown, hud, "OnPauseButtonClick").gameObject;
		Transform tray = Make("WeaponScroll", shown).transform;
		hud.WeaponScroll = tray.gameObject;
		Button("StoreButton", tray, hud, "OnStoreButtonClicked");
		hud.RMPButton = Button("RMP", tray, hud, "OnRMPButtonClick");
		hud.RMPLabel = Label("Count", hud.RMPButton.transform);
		hud.MP3Button = Button("MP3", tray, hud, "OnMP3ButtonClick");
		hud.MP3Label = Label("Count", hud.MP3Button.transform);
		hud.MineButton = Button("Mine", tray, hud, "OnLandMineButtonClick");
		hud.MineLabel = Label("Count", hud.MineButton.transform);
		hud.SpringTrapButton = Button("SpringTrap", tray, hud, "OnSpringTrapButtonClick");
		hud.SpringTrapLabel = Label("Count", hud.SpringTrapButton.transform);
		hud.GlueTrapButton = Button("GlueTrap", tray, hud, "OnGlueTrapButtonClick");
		hud.GlueTrapLabel = Label("Count", hud.GlueTrapButton.transform);
		hud.CrackersButton = Button("Crackers", tray, hud, "OnFireCrackerButtonClick");
		hud.CrackersLabel = Label("Count", hud.CrackersButton.transform);
		return hud;
	}

	/// <summary>
	/// Items and costs are parallel arrays read by the same index: SpringTrap 40, GlueTrap 40, Mine
	/// 60, Crackers 50, RMP 100, MP3 120. Each item sits 1200 further along x, so RMP at index 4 is
	/// at 4800. Its Buy button passes that item's details to the store.
	/// </summary>
	private static Store BuildStore(Transform ui, MessageBox messageBox, HUD hud, GameLevelManager manager)
	{
		Store store = Make("Store", ui).AddComponent<Store>();
		Transform group = Make("StoreUI", store.transform, 0f, false).transform;
		store.UIGroup = group.gameObject;
		GameObject scroll = Make("StoreScroll", group);
		store.StoreScroll = scroll.AddComponent<UIScrollView>();
		store.ScrollPanel = scroll.AddComponent<UIPanel>();

		StoreItem[] items = { StoreItem.SpringTrap, StoreItem.GlueTrap, StoreItem.Mine, StoreItem.Crackers, StoreItem.RMP, StoreItem.MP3 };
		int[] costs = { 40, 40, 60, 50, 100, 120 };
		store.StoreItems = new StoreItemStatus[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			GameObject go = Make(items[i].ToString(), scroll.transform, i * 1200f);
			StoreItemDetails details = go.AddComponent<StoreItemDetails>();
			details.Item = items[i];
			details.Cost = costs[i];
			StoreItemStatus status = go.AddComponent<StoreItemStatus>();
			status.ItemStatus = details;
			status.PlusButton = Button("Plus", go.transform, status, "OnPlusButtonPressed");
			status.MinusButton = Button("Minus", go.transform, status, "OnMinusButtonPressed");
			status.BuyButton = Button("Buy", go.transform, store, "StoreBuyButton_Click", details);
			status.InStockLabel = Label("InStock", go.transform);
			status.QuantityLabel = Label("Quantity", go.transform);
			status.TotalCostLabel = Label("TotalCost", go.transform);
			status.ItemCost = Label("Cost", go.transform);
			store.StoreItems[i] = status;
		}

		store.NextButton = Button("StoreNext", group, store, "NextButton_Click");
		store.PreviousButton = Button("StorePrevious", group, store, "BackButton_Click");
		store.BackToGameButton = Button("BackToGame", group, store, "BackToMenuButton_Click");
		// Back to game carries two delegates, the store's handler first and then the manager's, in
		// the order they are added.
		store.BackToGameButton.onClick.Add(new EventDelegate(manager, "OnStoreBackToGameClicked"));
		store.appStoreBuyButton = Button("AppStoreBuy", group, store, "InAppBuyButton_Click");
		store.appStoreBuyLabel = Label("Label", store.appStoreBuyButton.transform);
		store.appStoreProduct = Sprite("CoinPack", group, "buy_more");
		store.StoreBackground = Sprite("StoreBackground", group, "store_bg");
		store.CurrencyCollected = Label("Coins", group);
		store.StoreMessage = messageBox;
		store.PurchaseSuccess = new EventDelegate(hud, "UpdateHUD");
		return store;
	}

	private static NotificationsManager BuildNotifications(Transform ui)
	{
		NotificationsManager notices = Make("Notifications", ui).AddComponent<NotificationsManager>();
		Transform screen = Make("NotificationScreen", notices.transform, 0f, false).transform;
		notices.NotificationScreen = screen.gameObject;
		notices.HeadingLabel = Label("Heading", screen);
		notices.DescriptionLabel = Label("Description", screen);
		notices.CoinsSprite = Sprite("Coins", screen, "coins", false);
		notices.WeaponsSprite = Sprite("Weapons", screen, "weapons", false);
		notices.ScaleAnim = Tween<TweenScale>(screen.gameObject, 0.3f);
		return notices;
	}

	private static void BuildPauseScreen(Transform ui, MessageBox messageBox)
	{
		PauseScreen pause = Make("PauseScreen", ui).AddComponent<PauseScreen>();
		Transform menu = Make("PauseMenu", pause.transform, 0f, false).transform;
		pause.PauseMenuPanel = menu.gameObject;
		pause.MessageBox = messageBox;
		Button("Resume", menu, pause, "ResumeButton_Click");
		Button("Restart", menu, pause, "RestartButton_Click");
		Button("Abort", menu, pause, "AbortButton_Click");
		Button("MainMenu", menu, pause, "GoToMainMenu");
		Button("QuitGame", menu, pause, "QuitApp");
	}

	private static void BuildGameOver(Transform ui, MessageBox messageBox)
	{
		GameOver gameOver = Make("GameOver", ui).AddComponent<GameOver>();
		Atlas(gameOver, "GameOver");
		Transform screen = Make("GameOverScreen", gameOver.transform, 0f, false).transform;
		gameOver.gameOverScreen = screen.gameObject;
		gameOver.OneStar = Star("Star1", screen, gameOver, "FirstStarAnimationOver");
		gameOver.TwoStar = Star("Star2", screen, gameOver, "SecondStarAnimationOver");
		gameOver.ThreeStar = Star("Star3", screen, gameOver, "ThirdStarAnimationOver");
		gameOver.playNextLevelButton = Button("NextLevel", screen, gameOver, "OnPlayNextLevelButtonClick");
		gameOver.quitButton = Button("QuitLevel", screen, gameOver, "OnQuitButtonClick");
		gameOver.retryButton = Button("Retry", screen, gameOver, "OnRetryButtonClick");
		gameOver.levelCompleteLabel = Label("Result", screen);
		gameOver.bonusLabel = Label("Bonus", screen);
		gameOver.foodRemainingLabel = Label("FoodLeft", screen);
		gameOver.killCountLabel = Label("Kills", screen);
		gameOver.GameWinClip = Clip("GameWin");
		gameOver.GameFailClip = Clip("GameFail");
		gameOver.MessageBox = messageBox;
		gameOver.Bg = Make("GameOverBackground", screen);
	}

	/// <summary>
	/// Each star starts hidden and grows from zero scale over 0.4 seconds. When the tween finishes,
	/// it calls the GameOver method named by animationOver.
	/// </summary>
	private static UISprite Star(string name, Transform parent, GameOver gameOver, string animationOver)
	{
		UISprite star = Sprite(name, parent, "star_achieved_big", false);
		TweenScale grow = Tween<TweenScale>(star.gameObject, 0.4f, gameOver, animationOver);
		grow.from = Vector3.zero;
		return star;
	}

	/// <summary>
	/// The tool window, stats pane and debug list start inactive. Paired buttons call ToggleTools
	/// and ToggleStats with true and false. The rat type popup reports by function name to the
	/// panel object.
	/// </summary>
	private static void BuildDeveloperTools(Transform ui)
	{
		Transform panel = Make("DeveloperTools", ui).transform;
		DevTools tools = panel.gameObject.AddComponent<DevTools>();
		tools.ToolWindow = Make("ToolWindow", panel, 0f, false);
		tools.StatsPane = Make("Stats", panel, 0f, false);
		tools.FPSLabel = Label("FPS", tools.StatsPane.transform);
		tools.sceneNameLabel = Label("SceneName", tools.StatsPane.transform);
		Transform window = tools.ToolWindow.transform;
		Button("OpenTools", panel, tools, "ToggleTools", true);
		Button("CloseTools", window, tools, "ToggleTools", false);
		Button("ShowStats", window, tools, "ToggleStats", true);
		Button("HideStats", window, tools, "ToggleStats", false);
		Button("SlowMotion", window, tools, "SetTimeScale", 0.5f);
		Button("NormalSpeed", window, tools, "SetCurTimeScale", 1f);
		Button("NextScene", window, tools, "LoadNextScene");
		Button("FakeVictory", window, tools, "FakeVictory");
		Button("FakeLoose", window, tools, "FakeLoose");

		DebugTool debug = panel.gameObject.AddComponent<DebugTool>();
		debug.DebugToolsList = Make("DebugToolsList", panel, 0f, false);
		Transform list = debug.DebugToolsList.transform;
		Button("DebugTools", panel, debug, "OnDebugToolsButtonClick");
		debug.timeScaleSlider = Slider("TimeScale", list, debug, "TimeScaleSliderChange");
		debug.spawnIntervalSlider = Slider("SpawnInterval", list, debug, "SpawnIntervalValueChange");
		debug.speedChangeSlider = Slider("RatSpeed", list, debug, "RatSpeedValueChanged");
		debug.ratTypeList = Make("RatTypes", list).AddComponent<UIPopupList>();
		debug.ratTypeList.eventReceiver = panel.gameObject;
		debug.ratTypeList.functionName = "RatTypeSelected";
	}

	#endregion
}

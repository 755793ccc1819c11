// The scenes, as Unity would load them from the game's scene files (which are not here): each
// builder makes the objects that the scripts of that scene need, with their serialized data.
using System;
using System.Linq;
using Sounds;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>The game server's address, a setting of NetworkCommunicator.</summary>
	public static string ServerUrl = "http://127.0.0.1:5080";

	/// <summary>
	/// Each builder is stored under its scene index. Game is wrapped in a lambda that drops the
	/// MatchManager it returns, so it fits beside the void builders and can also serve
	/// MultiplayerGame.
	/// </summary>
	public static void Register()
	{
		Host.Scenes[SceneInfo.PreloaderSceneIndex] = Preloader;
		Host.Scenes[SceneInfo.MainMenuSceneIndex] = MainMenu;
		Host.Scenes[SceneInfo.BoostersSceneIndex] = Boosters;
		Host.Scenes[SceneInfo.GameSingleplayerSceneIndex] = () => Game();
		Host.Scenes[SceneInfo.GameMultiplayerSceneIndex] = MultiplayerGame;
		Host.Scenes[SceneInfo.TournamentFlowSceneIndex] = TournamentFlow;
	}

	/// <summary>
	/// Runs frames of 0.02 s until the condition holds, at most the given seconds of game time; a
	/// frame lasts at least a millisecond, so that downloads can arrive.
	/// </summary>
	public static bool RunUntil(Func<bool> condition, float seconds = 30f)
	{
		// The frame cap is seconds / 0.02 rounded: the default 30 s gives 1500 frames and
		// Run(0.5f) gives 25. The condition is tested before each frame, so a condition already
		// true runs none. The final test returns false on a timeout, which lets a caller tell the
		// two cases apart.
		for (int frame = 0; frame < Math.Round(seconds / 0.02f) && !condition(); frame++)
		{
			Host.Frame();
			System.Threading.Thread.Sleep(1);
		}
		return condition();
	}

	public static void Run(float seconds)
	{
		// A condition that never holds runs the whole cap, for example 15 frames for 0.3 s.
		RunUntil(() => false, seconds);
	}

	/// <summary>The text of a script's TextMeshProUGUI field.</summary>
	public static string TextOf(Component owner, string field)
	{
		return Host.Get<TextMeshProUGUI>(owner, field).text;
	}

	/// <summary>
	/// A null parent makes a root object; objects made inactive wait for a script to turn them on,
	/// as MatchManager.Awake does with a connection manager.
	/// </summary>
	static GameObject Go(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent == null ? null : parent.transform);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The fields come as alternating names and values, handed to Host.Set after the component is
	/// added.
	/// </summary>
	static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
	{
		T component = go.AddComponent<T>();
		Host.Set(component, fields);
		return component;
	}

	static TextMeshProUGUI Text(GameObject parent, string name = "Text")
	{
		return Add<TextMeshProUGUI>(Go(name, parent));
	}

	/// <summary>An array of a script's private [Serializable] class, each element from its field values.</summary>
	static Array Serialized(Type owner, string className, params object[][] elements)
	{
		// Looks the class up by name among the owner's non-public nested types, and each row of
		// field pairs fills one new instance, so one row gives a one-element array. A name that
		// matches no nested type leaves type null, and Array.CreateInstance then throws.
		Type type = owner.GetNestedType(className, System.Reflection.BindingFlags.NonPublic);
		Array array = Array.CreateInstance(type, elements.Length);
		for (int i = 0; i < elements.Length; i++)
		{
			object element = Activator.CreateInstance(type);
			Host.Set(element, elements[i]);
			array.SetValue(element, i);
		}
		return array;
	}

	static void Preloader()
	{
		// Every network manager sits inactive under NetworkManagers, and the same four objects are
		// listed in DontDestroyNetworkManagers' childs. NetworkCommunicator takes ServerUrl's
		// value here, so the URL must be set before the preloader loads.
		GameObject managers = Go("NetworkManagers");
		GameObject blocking = Go("NetworkBlockingCanvas", managers, false);
		NetworkBlockingCanvas blockingCanvas = Add<NetworkBlockingCanvas>(blocking, "blocker", Go("Blocker", blocking, false),
			"connectionWarning", Go("ConnectionWarning", blocking, false), "connectionDialogue", Go("ConnectionDialogue", blocking, false));
		GameObject communicator = Go("NetworkCommunicator", managers, false);
		Add<NetworkCommunicator>(communicator, "serverUrl", ServerUrl, "blockingCanvas", blockingCanvas);
		GameObject avatars = Go("AvatarsLoader", managers, false);
		Add<AvatarsLoader>(avatars, "noAvatar", new Texture { name = "noAvatar" });

		// The pop-up is made with Host.Prefab and handed to PopUpsManger as popUpPrefab rather
		// than placed among the managers.
		GameObject popUp = Host.Prefab("PopUpWindow");
		popUp.AddComponent<RectTransform>();
		Add<PopUpWindow>(popUp, "titleText", Text(popUp, "Title"), "infoText", Text(popUp, "Info"));
		GameObject popUps = Go("PopUps", managers, false);
		popUps.AddComponent<RectTransform>();
		Add<PopUpsManger>(popUps, "popUpPrefab", popUp, "canvasResizer", Add<CanvasResizer>(popUps));

		Add<DontDestroyNetworkManagers>(managers, "childs", new[] { blocking, communicator, avatars, popUps });
	}

	static void MainMenu()
	{
		Add<MenuReloginByTime>(Go("MenuRelogin"));

		GameObject window = Go("LevelTypesWindow");
		GameObject headsUp = Go("HeadsUpLevels", window, false);
		GameObject tournament = Go("TournamentLevels", window, false);
		GameObject headsUpContain = Go("Container", headsUp);
		GameObject tournamentContain = Go("Container", tournament);
		headsUpContain.transform.localPosition = tournamentContain.transform.localPosition = new Vector3(0, -400, 0);
		GameObject singlePlayer = Go("SinglePlayerLevels", window, false);
		Add<LevelTypesWindow>(window, "headsUpLevels", headsUp, "tournamentLevels", tournament, "playWithFriendsLevels", Go("FriendsLevels", window, false),
			"singlePlayerLevels", singlePlayer, "headsUpLevelsContain", headsUpContain, "tournamentLevelsContain", tournamentContain);

		// The three level buttons share one locked and one open sprite, and each has three star
		// and three star background objects.
		Sprite locked = new Sprite { name = "locked" }, open = new Sprite { name = "open" };
		GameObject panel = Go("LevelsPanel", singlePlayer);
		SingleplayerLevelButton[] buttons = new SingleplayerLevelButton[3];
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject button = Go("Level " + (i + 1), panel);
			GameObject[] stars = { Go("Star", button), Go("Star", button), Go("Star", button) };
			GameObject[] starsBg = { Go("StarBg", button), Go("StarBg", button), Go("StarBg", button) };
			buttons[i] = Add<SingleplayerLevelButton>(button, "button", Add<Button>(button), "image", Add<Image>(button), "lockedSprite", locked,
				"defaultSprite", open, "levelNumberText", Text(button), "stars", stars, "starsBg", starsBg);
		}
		Add<SingleplayerLevelsPanel>(panel, "buttons", buttons);
		// LevelsManager lists levels 1 to 3 of location 1, in the same order as the three buttons.
		Add<LevelsManager>(Go("LevelsManager"), "levels", Enumerable.Range(1, 3).Select(n => new LevelToLoad { location = 1, levelNumber = n }).ToList());

		Add<Shop>(Go("Shop"));
		GameObject shopWindow = Go("ShopWindow", null, false);
		GameObject categoryIcons = Go("CategoryIcons", shopWindow, false);
		GameObject basic = Go("BasicLayout", categoryIcons), scrolling = Go("ScrollingLayout", categoryIcons, false);
		// Category tiles follow ShopInfo's coin, token and converter bundles in that order, all in
		// the basic layout with accessory number 0.
		ShopElement[] category = ShopInfo.Coins.Select(e => Tile(basic, ShopElement.ElementType.buyCoins, e.bundleId, 0))
			.Concat(ShopInfo.Tokens.Select(e => Tile(basic, ShopElement.ElementType.buyTokens, e.bundleId, 0)))
			.Concat(ShopInfo.Converters.Select(e => Tile(basic, ShopElement.ElementType.convertCoins, e.bundleId, 0))).ToArray();
		// An accessory's number is the last character of its bundle id read as a digit, so an id
		// ending in '2' gives 2; these tiles go in the scrolling layout.
		ShopElement[] accessories = ShopInfo.Accessories.Select(e => Tile(scrolling, ShopElement.ElementType.buyAccessories, e.bundleId, e.bundleId.Last() - '0')).ToArray();
		Add<ShopPanel>(Go("ShopPanel"), "windowObject", shopWindow, "mainIconsObject", Go("MainIcons", shopWindow), "categoryIconsObject", categoryIcons,
			"basicLayoutObject", basic, "scrollingLayoutObject", scrolling, "categoryIcons", category, "accessoryIcons", accessories,
			"unlimitedTokensTextObject", Go("UnlimitedTokensText", shopWindow, false));
	}

	static ShopElement Tile(GameObject parent, ShopElement.ElementType type, string shopId, int number)
	{
		GameObject tile = Go(shopId, parent);
		return Add<ShopElement>(tile, "elementType", type, "shopId", shopId, "accessoryNumber", number, "button", Add<Button>(tile),
			"canvasGroup", Add<CanvasGroup>(tile), "valueText", Text(tile, "Value"), "priceText", Text(tile, "Price"), "defaultItemName", shopId);
	}

	static void Boosters()
	{
		// The booster choice offers chipBall, speedBoost and stopBall, one button each, named
		// after its type.
		BoostersInfo.BoosterType[] types = { BoostersInfo.BoosterType.chipBall, BoostersInfo.BoosterType.speedBoost, BoostersInfo.BoosterType.stopBall };
		GameObject canvas = Go("ChooseBoosterCanvas");
		Add<ChooseBoosterCanvas>(canvas, "buttons", types.Select(type =>
		{
			GameObject button = Go(type.ToString(), canvas);
			return Add<ChooseBoosterButton>(button, "boosterType", type, "backgroundOutline", Add<Image>(button), "button", Add<Button>(button));
		}).ToArray());
	}

	/// <summary>A ball with its arrow, aim pointers and aim line.</summary>
	static GameObject Ball(GameObject root)
	{
		root.tag = "ball";
		// The ball stays kinematic until BallBehaviour.Shoot turns that off. A drag of 1 slows it
		// until BallBehaviour.Update ends the shot below restVelocity 0.05.
		Add<Rigidbody>(root, "drag", 1f, "isKinematic", true);
		Add<Collider>(root);
		GameObject arrow = Go("Arrow", root);
		GameObject[] pointers = { Go("Pointer", arrow, false), Go("Laser1", arrow, false), Go("Laser2", arrow, false) };
		GameObject line = Go("AimLine", arrow);
		Add<LineProjection>(line, "lineRenderer", Add<LineRenderer>(line), "lineLength", 3f, "lineEnd", Go("LineEnd", line).transform);
		BallArrow ballArrow = Add<BallArrow>(arrow, "defaultPosition", new Vector3(0, 0.1f, -0.6f), "arrowTypesObjects", pointers);
		// With maxShotForce 10 and chipForce 5, a shot at power 0.6 gets an impulse of 6 along the
		// direction, and a chip adds 0.6 × 5 = 3 upward; speedUpMultiplier 2 doubles a rolling
		// ball's velocity.
		BallBehaviour ball = Add<BallBehaviour>(root, "ballArrow", ballArrow, "maxShotForce", 10f, "chipForce", 5f, "speedUpMultiplier", 2f, "restVelocity", 0.05f);
		// The arrow and the ball refer to each other, so the arrow's ball field is set once the
		// ball component exists.
		Host.Set(ballArrow, "ball", ball);
		return root;
	}

	/// <summary>
	/// Builds the single player scene and returns its MatchManager, so that MultiplayerGame can
	/// fill in the connection manager fields afterwards.
	/// </summary>
	static MatchManager Game()
	{
		MatchManager matchManager = Add<MatchManager>(Go("MatchManager"));
		Add<Level>(Go("Level"), "par", 3);
		Add<CameraManager>(Go("Camera"), "rotationSpeed", 90f);
		Add<CameraRotationInput>(Go("CameraRotationInput"));

		// Makes one ball prefab per BallType value, each paired with its type in BallsManager's
		// private BallToLoad array.
		Array ballsToLoad = Serialized(typeof(BallsManager), "BallToLoad", Enum.GetValues<BallBehaviour.BallType>()
			.Select(type => new object[] { "ballType", type, "ballPrefab", Ball(Host.Prefab("Ball " + type)) }).ToArray());
		// The enemy ball is a complete ball of its own in the scene, not one of the prefabs.
		Add<BallsManager>(Go("BallsManager"), "ballsToLoad", ballsToLoad, "otherBall", Ball(Go("OtherBall")).GetComponent<BallBehaviour>(),
			"inactiveBall", Go("InactiveBall").transform);

		// HoleController is added to the hole's collider object, so both share one GameObject.
		Add<Collider>(Go("Hole")).gameObject.AddComponent<HoleController>();
		Add<GameOverTrigger>(Go("OutOfBounds"));
		Add<TerrainTrigger>(Go("Terrain"));
		Add<Booster>(Go("BoosterPad"), "boosterPower", 20f);
		Add<JumpBooster>(Go("JumpPad"), "JumpSpeed", 300f);

		GameObject bar = Go("PowerBar");
		// powerSpeed 1 takes the power bar from 0 to 1 in one second; slowPowerSpeed 0.5, used
		// when UserInfo.CurrentPowerBarIsSlow, takes two.
		HitButton hitButton = Add<HitButton>(Go("HitButton"), "powerBar", Add<BarValue>(bar, "barTransform", bar.AddComponent<RectTransform>()),
			"powerSpeed", 1f, "slowPowerSpeed", 0.5f);
		GameObject boostersPanel = Go("InGameBoostersPanel");
		Add<InGameBoostersPanel>(boostersPanel, "buttons", new[] { BoostersInfo.BoosterType.chipBall, BoostersInfo.BoosterType.speedBoost, BoostersInfo.BoosterType.stopBall }
			.Select(type =>
			{
				GameObject button = Go(type.ToString(), boostersPanel);
				// Every in-game booster button gets the same hit button.
				return Add<InGameBoosterButton>(button, "boosterType", type, "canvasGroup", Add<CanvasGroup>(button), "hitButton", hitButton);
			}).ToArray());

		GameObject canvas = Go("InGameCanvas");
		Add<InGameCanvas>(canvas, "timerObject", Go("Timer", canvas, false), "timerText", Text(canvas, "TimerText"),
			"resultObject", Go("Result", canvas, false), "resultText", Text(canvas, "ResultText"));
		GameObject sounds = Go("Sounds");
		// The only sound entry is BallInHole with the clip named ball-in-hole, the name Program
		// prints after the third shot.
		Add<SoundsManager>(sounds, "audioSource", Add<AudioSource>(sounds),
			"sounds", Serialized(typeof(SoundsManager), "Sound", new object[] { "key", SoundKeys.BallInHole, "clip", new AudioClip { name = "ball-in-hole" } }));
		Add<SuddenDeathPanel>(Go("SuddenDeathPanel"), "suddenDeathAnimator", Add<Animator>(Go("SuddenDeathAnimator")));
		GameObject hints = Go("BoosterHintsPanel");
		Add<BoosterHintsPanel>(hints, "myAnimator", Add<Animator>(hints), "hintText", Text(hints));
		return matchManager;
	}

	/// <summary>The game scene with the connection managers, each on its own inactive object, the timer and the winner canvas.</summary>
	static void MultiplayerGame()
	{
		MatchManager matchManager = Game();
		Connecting();
		// MatchManager.Awake later activates the tournament manager for a tournament, and the
		// one-vs-one manager for any other multiplayer type.
		Host.Set(matchManager, "oneVsOneConnectionManager", Add<OneVsOneConnectionManager>(Go("OneVsOneConnectionManager", null, false)).gameObject,
			"tournamentConnectionManager", Add<TournamentConnectionManager>(Go("TournamentConnectionManager", null, false)).gameObject);
		Add<TournamentMatchTimer>(Go("TournamentMatchTimer"));
		GameObject winner = Go("TournamentWinnerCanvas");
		Add<TournamentWinnerCanvas>(winner, "canvasObject", Go("Canvas", winner, false), "winText", Text(winner));
	}

	static void Connecting()
	{
		GameObject connecting = Go("ConnectingCanvas");
		// The connecting canvas starts hidden; its info text is the field Program reads for the
		// status line.
		Add<ConnectingCanvas>(connecting, "canvasObject", Go("Canvas", connecting, false), "infoText", Text(connecting));
	}

	static void TournamentFlow()
	{
		Connecting();
		Add<TournamentFlowConnectionManager>(Go("TournamentFlowConnectionManager"));
		GameObject canvas = Go("TournamentFlowCanvas");
		// Builds eight tournament slots, each with its own sprites for me, another player and a
		// lost player, and an inactive alpha of 0.5.
		Add<TournamentFlowCanvas>(canvas, "elements", Enumerable.Range(1, 8).Select(slot =>
		{
			GameObject element = Go("Slot " + slot, canvas);
			return Add<TournamentFlowElement>(element, "elementImage", Add<Image>(element), "myPlayerTexture", new Sprite { name = "me" },
				"otherPlayerTexture", new Sprite { name = "other" }, "lostPlayerTexture", new Sprite { name = "lost" }, "myStar", Go("MyStar", element),
				"otherPlayerStar", Go("OtherStar", element), "canvasGroup", Add<CanvasGroup>(element), "inactiveAlpha", 0.5f,
				"userName", Text(element, "Name"), "userLevel", Text(element, "Level"), "offlineTextObject", Go("Offline", element));
		}).ToArray());
	}
}

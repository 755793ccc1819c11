// The example does Unity's part and no more: it loads the scenes, feeds the input, presses the
// buttons and moves the ball over the triggers, and prints what the game shows. It plays a single
// player level from the main menu, or with "oneVsOne" a match against a second player that it puts
// into the room.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// The user is set before any scene loads, since scene scripts read UserInfo while starting:
	/// ChooseBoosterCanvas.Awake checks boosterTokens, and MatchManager.Awake builds MyPlayer from
	/// ID 1. That ID is kept apart from the rival's 2 because BallFellInHole tells the players
	/// apart by server id.
	/// </summary>
	static void Main(string[] args)
	{
		Scenes.Register();
		UserInfo.ID = 1;
		UserInfo.UserName = "Player";
		UserInfo.PlayerData = new PlayerData("Player", 1) { coins = 500, boosterTokens = 2 };

		// Port 0 lets the system choose a free loopback port; the listener only serves to learn
		// that number and is stopped so the game server can listen there.
		var socket = new TcpListener(IPAddress.Loopback, 0);
		socket.Start();
		int port = ((IPEndPoint)socket.LocalEndpoint).Port;
		socket.Stop();
		// Set before the preloader loads, because Scenes.Preloader copies ServerUrl into
		// NetworkCommunicator's serverUrl field.
		Scenes.ServerUrl = "http://127.0.0.1:" + port;
		GameServer.Start(port);

		Application.LoadLevel(SceneInfo.PreloaderSceneIndex);
		Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
		if (args.Contains("oneVsOne"))
			OneVsOne();
		else
			Singleplayer();
		GameServer.Stop();
	}

	static void Singleplayer()
	{
		LevelTypesWindow.Instance.ShowLevels(LevelTypesWindow.LevelsOption.singlePlayer);
		PrintLevels();
		Console.WriteLine("Level 1 pressed.");
		Host.FindAll<SingleplayerLevelButton>()[0].ButtonPressed();

		Console.WriteLine("Choose a booster ({0} tokens):", UserInfo.PlayerData.boosterTokens);
		foreach (ChooseBoosterButton button in Host.FindAll<ChooseBoosterButton>())
			Console.WriteLine("  {0}: {1}", button.boosterType, Host.Get<Button>(button, "button").interactable ? "can be chosen" : "locked");
		ChooseBoosterCanvas.Instance.SelectBooster(BoostersInfo.BoosterType.stopBall);
		Console.WriteLine("Chosen: {0}. Play pressed.", BoostersInfo.LastSelectedBooster);
		ChooseBoosterCanvas.Instance.PlayButtonPressed();
		Host.Frame();

		// Dragging from x 500 to 650 with the button held for half a second is the camera turn;
		// CameraManager adds RotationValue × 90 × deltaTime degrees to yAngle each frame, and the
		// shots go along the resulting lookDirection.
		Input.mousePosition = new Vector3(500, 300, 0);
		Input.leftButtonHeld = true;
		Host.Frame();
		Input.mousePosition = new Vector3(650, 300, 0);
		Scenes.Run(0.5f);
		Input.leftButtonHeld = false;
		Host.Frame();
		LineRenderer aimLine = Host.FindAll<LineRenderer>().First(line => line.gameObject.activeInHierarchy);
		Console.WriteLine("Camera turned to {0:0} degrees, looking along {1}; aim line from {2} to {3}.", CameraManager.Instance.yAngle,
			CameraManager.Instance.lookDirection, aimLine.positions[0], aimLine.positions[1]);

		BallBehaviour ball = BallsManager.MyBall;
		// At powerSpeed 1 a second and 0.02 s frames, holding for 0.6 s leaves the power near 0.6,
		// an impulse of 0.6 × maxShotForce 10 = 6.
		Shoot(0.6f);
		Scenes.Run(0.5f);
		InGameBoosterButton stop = Host.FindAll<InGameBoosterButton>().First(b => b.boosterType == BoostersInfo.BoosterType.stopBall);
		Console.WriteLine("Stop ball pressed while rolling at {0:0.0} m/s.", ball.cachedRigidbody.velocity.magnitude);
		// If the press reaches ActivateStopBallBooster, the ball's velocity is zeroed and
		// BoosterWasUsed spends a token, taking 2 to 1. The next Update then finds the ball under
		// restVelocity and ends the shot.
		stop.TriggerBooster();
		Scenes.RunUntil(() => !ball.isShooted);
		Console.WriteLine("Shot 1 stopped at {0}; stop button shown: {1}, tokens left: {2}.", ball.cachedTransform.position, stop.gameObject.activeSelf, UserInfo.PlayerData.boosterTokens);

		Vector3 start = ball.cachedTransform.position;
		Shoot(0.8f);
		for (int i = 0; i < 5; i++)
		{
			// Sent once a frame for five frames, as Unity would while the ball stays on the pad.
			Host.Find<Booster>().gameObject.SendMessage("OnTriggerStay", ball.cachedCollider);
			Host.Frame();
		}
		Console.WriteLine("Over the booster pad: {0:0.0} m/s.", ball.cachedRigidbody.velocity.magnitude);
		Host.Find<JumpBooster>().gameObject.SendMessage("OnTriggerEnter", ball.cachedCollider);
		Console.WriteLine("Over the jump pad: rising at {0:0.0} m/s.", ball.cachedRigidbody.velocity.y);
		Scenes.Run(0.3f);
		Host.Find<GameOverTrigger>().gameObject.SendMessage("OnTriggerEnter", ball.cachedCollider);
		Scenes.RunUntil(() => !ball.isShooted);
		Console.WriteLine("Shot 2 fell out of bounds; the ball is back at {0} (shot began at {1}).", ball.cachedTransform.position, start);

		Shoot(0.5f);
		Scenes.Run(0.3f);
		Host.Find<HoleController>().gameObject.SendMessage("OnTriggerEnter", ball.cachedCollider);
		// SinleplayerMatchEnded clears MatchIsPlayed; in single player, BallStopped asks for the
		// end check only once playerBallInHole is set.
		Scenes.RunUntil(() => !MatchManager.MatchIsPlayed);
		Console.WriteLine("Shot 3 rolled into the hole; sound played: {0}.", Host.Find<AudioSource>().clip.name);
		Console.WriteLine("Shots: {0}, par {1}. {2}", MatchManager.Instance.MyPlayer.playerShots, Level.Instance.par, Scenes.TextOf(InGameCanvas.Instance, "resultText"));

		Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
		LevelTypesWindow.Instance.ShowLevels(LevelTypesWindow.LevelsOption.singlePlayer);
		PrintLevels();
	}

	static void OneVsOne()
	{
		LevelTypesWindow.Instance.ShowLevels(LevelTypesWindow.LevelsOption.headsUp);
		Console.WriteLine("Heads-up levels shown; match type {0}.", MatchInfo.LastMultiplayerType);
		// ClearInfo keeps LastMultiplayerType, which MatchManager.Awake uses to choose the
		// connection manager to activate.
		MatchInfo.ClearInfo();
		Application.LoadLevel(SceneInfo.GameMultiplayerSceneIndex);
		Scenes.RunUntil(() => PhotonNetwork.room != null);
		Host.Frame();
		Console.WriteLine("{0} Room: {1}", Scenes.TextOf(ConnectingCanvas.Instance, "infoText"), PhotonNetwork.room.name);

		// StartMatch reads the rival's server id, ball skin and aim pointer; MatchManager.Update
		// starts the match in the first frame that finds room.playerCount at 2.
		var rival = new PhotonPlayer("Rival");
		rival.SetServerId(2);
		rival.SetBallSkinId(2);
		rival.SetAimPointerId(1);
		PhotonNetwork.AddPlayer(rival);
		Scenes.RunUntil(() => MatchManager.MatchIsPlayed);
		Console.WriteLine("Rival joined; enemy ball: {0}. First turn: {1}.", BallsManager.OtherBall.name, Turn());

		Shoot(0.5f);
		Scenes.RunUntil(() => !BallsManager.MyBall.isShooted);
		Console.WriteLine("My shot 1 ended; turn: {0}.", Turn());
		RivalShot(rival, 0.4f);
		Console.WriteLine("Rival's shot 1 ended; turn: {0}.", Turn());
		Shoot(0.5f);
		Scenes.Run(0.2f);
		Host.Find<HoleController>().gameObject.SendMessage("OnTriggerEnter", BallsManager.MyBall.cachedCollider);
		Scenes.RunUntil(() => !BallsManager.MyBall.isShooted);
		// Holing does not keep the turn: BallStopped passes it on unless the next player, here the
		// rival, has holed.
		Console.WriteLine("My shot 2 went into the hole; turn: {0}.", Turn());
		RivalShot(rival, 0.4f);
		Console.WriteLine("Rival's shot 2 missed. {0}", Scenes.TextOf(InGameCanvas.Instance, "resultText"));
		// Waits for NetworkCommunicator's private sentCommands list to empty; the printout reads
		// the same list as the sign that the winner's SaveMatchResult was answered.
		Scenes.RunUntil(() => Host.Get<List<SentCommand>>(NetworkCommunicator.Instance, "sentCommands").Count == 0);
		Console.WriteLine("Winner: {0} (games won {1}); result saved on the server: {2}.", UserInfo.UserName, MatchManager.Instance.MyPlayer.gamesWon,
			Host.Get<List<SentCommand>>(NetworkCommunicator.Instance, "sentCommands").Count == 0);
	}

	static string Turn()
	{
		return MatchManager.ItIsMyTurn ? "mine" : "rival's";
	}

	/// <summary>The rival's client sends its shot; it is played on the enemy ball.</summary>
	static void RivalShot(PhotonPlayer rival, float power)
	{
		// Code 1 is MatchManager's shotEventCode. EventReceived unboxes the elements with (float)
		// and (bool), so they must be float and bool values: here direction (0, 0, 1), the power
		// and no chip.
		PhotonNetwork.OnEventCall(1, new object[] { 0f, 0f, 1f, power, false }, rival.ID);
		Scenes.RunUntil(() => !BallsManager.OtherBall.isShooted);
	}

	/// <summary>Holds the hit button until the power bar reaches the power, then lets go.</summary>
	static void Shoot(float power)
	{
		// HitButtonPressed does nothing when canShoot is false, for example on the rival's turn or
		// while my ball rolls, and the release then does nothing either.
		HitButton hitButton = Host.Find<HitButton>();
		hitButton.HitButtonPressed();
		Scenes.Run(power);
		// Read before the release, since HitButtonReleased resets the bar to 0.
		Console.WriteLine("Hit with power {0:0.00}.", Host.Get<RectTransform>(Host.Find<BarValue>(), "barTransform").anchorMax.x);
		hitButton.HitButtonReleased();
	}

	static void PrintLevels()
	{
		foreach (SingleplayerLevelButton button in Host.FindAll<SingleplayerLevelButton>())
		{
			Console.WriteLine("  Level {0}: {1}, stars {2}", Scenes.TextOf(button, "levelNumberText"), Host.Get<Button>(button, "button").interactable ? "open" : "locked",
				Host.Get<GameObject[]>(button, "stars").Count(star => star.activeSelf));
		}
	}
}

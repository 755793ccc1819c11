/*
 * Serves as the shared base for every test class, with the test server started once per process
 * and the game's static state rebuilt before each test. The static constructor finds a free
 * loopback port, points Scenes.ServerUrl at it and starts GameServer there. Each instance
 * constructor resets the Host, registers the scenes and resets the user, match, booster and level
 * statics before loading the preloader. The helpers drive the real UI objects found through Host,
 * and Dispose resets the Host again. The assembly attribute runs the tests one at a time, because
 * all of this state is static and shared.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the preloader with a new player (500 coins, 2 tokens), the example's
/// scenes and the game server stand-in running.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected static readonly int ServerPort;

	static GameTest()
	{
		// Binding port 0 makes the OS choose a free port, and the listener is stopped right away
		// so GameServer can bind that same port.
		var socket = new TcpListener(IPAddress.Loopback, 0);
		socket.Start();
		ServerPort = ((IPEndPoint)socket.LocalEndpoint).Port;
		socket.Stop();
		Scenes.ServerUrl = "http://127.0.0.1:" + ServerPort;
		GameServer.Start(ServerPort);
	}

	protected GameTest()
	{
		Host.Reset();
		Scenes.Register();
		// Clearing the flag makes the network managers count as not yet created when the preloader
		// loads below.
		DontDestroyNetworkManagers.isCreated = false;
		UserInfo.ID = 1;
		UserInfo.UserName = "Player";
		UserInfo.PlayerData = new PlayerData("Player", 1) { coins = 500, boosterTokens = 2 };
		UserInfo.CurrentBallSkin = UserInfo.CurrentAimPointer = 0;
		UserInfo.CurrentPowerBarIsSlow = false;
		UserInfo.AccessoriesString = string.Empty;
		MatchInfo.ClearInfo();
		MatchInfo.LastMultiplayerType = MatchInfo.MultiplayerType.singlePlayer;
		BoostersInfo.ClearInfo();
		// There is one digit per level. As the level-select tests read it, 4 marks a level not yet
		// passed and lower digits are stars earned, so every level starts unpassed.
		SingleplayerLevelsInfo.LevelsString = "4444444444";
		FB.IsLoggedIn = false;
		// Store purchases are answered as unpaid until a test sets this flag.
		Unibiller.AnswerPaidForTests = false;
		Application.LoadLevel(SceneInfo.PreloaderSceneIndex);
	}

	public void Dispose()
	{
		Host.Reset();
	}

	/// <summary>Level 1 from the level select, through the booster choice, into the game.</summary>
	protected static void StartLevel(BoostersInfo.BoosterType booster = BoostersInfo.BoosterType.none)
	{
		Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
		LevelTypesWindow.Instance.ShowLevels(LevelTypesWindow.LevelsOption.singlePlayer);
		Host.FindAll<SingleplayerLevelButton>()[0].ButtonPressed();
		ChooseBoosterCanvas.Instance.SelectBooster(booster);
		ChooseBoosterCanvas.Instance.PlayButtonPressed();
		// One frame lets the freshly loaded game scene update once before a test looks for its
		// ball or hit button.
		Host.Frame();
	}

	/// <summary>Holds the hit button for that long, then lets go.</summary>
	protected static void Shoot(float seconds)
	{
		HitButton hitButton = Host.Find<HitButton>();
		hitButton.HitButtonPressed();
		Scenes.Run(seconds);
		hitButton.HitButtonReleased();
	}

	protected static void RestOf(BallBehaviour ball)
	{
		// The assertion fails the test if the ball is still moving when RunUntil gives up, rather
		// than letting the test hang.
		Assert.True(Scenes.RunUntil(() => !ball.isShooted));
	}

	protected static void Trigger<T>(BallBehaviour ball, string message = "OnTriggerEnter") where T : Component
	{
		// This stands in for a physics contact. The message goes to the first T found, with the
		// ball's collider as its argument.
		Host.Find<T>().gameObject.SendMessage(message, ball.cachedCollider);
	}

	protected static bool Interactable(Component owner)
	{
		// The button is a private field, so it is read by name through Host.Get.
		return Host.Get<Button>(owner, "button").interactable;
	}
}

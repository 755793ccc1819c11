/*
 * Plays whole multiplayer matches inside one test process. The local client joins a room by
 * loading the multiplayer scene, and adding a rival PhotonPlayer starts the match. After that the
 * turns alternate: the local shot uses the hit button, and the rival's shot arrives as event code
 * 1 sent with the rival's ID. A ball counts as holed when OnTriggerEnter is sent to the
 * HoleController, and outcomes are read from the result text. The tests cover turn order,
 * rejoining after a pause, sudden death, draws, balls knocked in by the other player, tie-breaks
 * by time, the six-minute timer and a winner chosen by the master client.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
	static void JoinMatchRoom(MatchInfo.MultiplayerType type)
	{
		// The type is set before the scene loads, and tournament tests also set LastRoomName
		// before calling this.
		MatchInfo.LastMultiplayerType = type;
		Application.LoadLevel(SceneInfo.GameMultiplayerSceneIndex);
		// RunUntil waits for the room join, then one frame lets the scene react to being in the
		// room.
		Assert.True(Scenes.RunUntil(() => PhotonNetwork.room != null));
		Host.Frame();
	}

	static PhotonPlayer AddRival()
	{
		var rival = new PhotonPlayer("Rival");
		// These IDs are checked later: the other ball should be named "Ball ball2" and use the
		// laser1 aim pointer.
		rival.SetServerId(2);
		rival.SetBallSkinId(2);
		rival.SetAimPointerId(1);
		PhotonNetwork.AddPlayer(rival);
		// A second player in the room is what starts the match.
		Assert.True(Scenes.RunUntil(() => MatchManager.MatchIsPlayed));
		return rival;
	}

	/// <summary>The rival's client sends a shot; with holed, the host rolls the enemy ball into the hole.</summary>
	static void RivalShot(PhotonPlayer rival, bool holed = false)
	{
		// The same event code and payload stand for every rival shot. A hole trigger, if wanted,
		// is sent before the ball stops.
		PhotonNetwork.OnEventCall(1, new object[] { 0f, 0f, 1f, 0.3f, false }, rival.ID);
		if (holed)
			Trigger<HoleController>(BallsManager.OtherBall);
		RestOf(BallsManager.OtherBall);
	}

	static void MyShot(bool holed = false)
	{
		Shoot(0.3f);
		if (holed)
			Trigger<HoleController>(BallsManager.MyBall);
		RestOf(BallsManager.MyBall);
	}

	static string Result()
	{
		// The result is a private text field on InGameCanvas, read by name.
		return Scenes.TextOf(InGameCanvas.Instance, "resultText");
	}

	[Fact]
	public void MatchStartsWhenTheRivalJoinsAndTurnsAlternate()
	{
		JoinMatchRoom(MatchInfo.MultiplayerType.oneVsOne);
		// The name of the room actually joined is recorded for later rejoins.
		Assert.Equal(PhotonNetwork.room.name, MatchInfo.LastRoomName);
		Assert.Equal("Waiting for an opponent...", Scenes.TextOf(ConnectingCanvas.Instance, "infoText"));

		PhotonPlayer rival = AddRival();
		Assert.Equal("Ball ball2", BallsManager.OtherBall.name);
		Assert.Equal(BallBehaviour.AimPointerType.laser1, BallsManager.OtherBall.aimPointerType);
		Assert.False(Host.Get<GameObject>(ConnectingCanvas.Instance, "canvasObject").activeSelf);
		// The local player, already in the room when the rival arrives, shoots first.
		Assert.True(MatchManager.ItIsMyTurn);

		MyShot();
		Assert.False(MatchManager.ItIsMyTurn);
		RivalShot(rival);
		// A z beyond 1 shows that the rival's event really moved the other ball forward.
		Assert.True(BallsManager.OtherBall.cachedTransform.position.z > 1f);
		Assert.True(MatchManager.ItIsMyTurn);
		Assert.Equal(1, MatchManager.Instance.OtherPlayer.playerShots);
	}

	[Fact]
	public void PauseRejoinsTheRoomThenSuddenDeathAndEqualShotsDraw()
	{
		JoinMatchRoom(MatchInfo.MultiplayerType.oneVsOne);
		PhotonPlayer rival = AddRival();
		string room = PhotonNetwork.room.name;
		// A pause followed by a resume makes the client leave and rejoin the same room. After the
		// rejoin the rival plays first.
		Host.Broadcast("OnApplicationPause", true);
		Host.Broadcast("OnApplicationPause", false);
		Assert.True(Scenes.RunUntil(() => MatchManager.MatchIsPlayed));
		Assert.Equal(room, PhotonNetwork.room.name);
		Assert.False(MatchManager.ItIsMyTurn);

		RivalShot(rival);
		MyShot();
		RivalShot(rival);
		MyShot();
		// The rival holes with its third shot while the local player has taken two. The local
		// player still gets a third shot, and the sudden death panel is triggered.
		RivalShot(rival, true);
		Assert.True(MatchManager.ItIsMyTurn);
		Assert.Contains("showIt", Host.Get<Animator>(Host.Find<SuddenDeathPanel>(), "suddenDeathAnimator").triggers);

		// Holing in three as well makes the shots equal (3 against 3), so the result is a draw and
		// no game is won.
		MyShot(true);
		Assert.Equal("Draw.", Result());
		Assert.Equal(0, MatchManager.Instance.MyPlayer.gamesWon);
	}

	[Fact]
	public void BallsKnockedIntoTheHoleGoToTheFewerShots()
	{
		JoinMatchRoom(MatchInfo.MultiplayerType.oneVsOne);
		PhotonPlayer rival = AddRival();
		MyShot();
		RivalShot(rival);
		// My second shot knocks the rival's ball in, then drops in itself.
		Shoot(0.3f);
		// The order matters here. The rival's ball enters the hole with 1 shot and mine follows
		// with 2, so the rival has fewer shots and the result is a loss.
		Trigger<HoleController>(BallsManager.OtherBall);
		Trigger<HoleController>(BallsManager.MyBall);
		RestOf(BallsManager.MyBall);
		Assert.Equal("It was pure loss.", Result());

		// After a rejoin the rival plays first; its second shot knocks my ball in, then drops in itself.
		Host.Broadcast("OnApplicationPause", true);
		Host.Broadcast("OnApplicationPause", false);
		Assert.True(Scenes.RunUntil(() => MatchManager.MatchIsPlayed));
		RivalShot(rival);
		MyShot();
		// The event is sent by hand so that both hole triggers can land before the other ball
		// stops. My ball goes in with 1 shot and the rival's with 2, which gives a win.
		PhotonNetwork.OnEventCall(1, new object[] { 0f, 0f, 1f, 0.3f, false }, rival.ID);
		Trigger<HoleController>(BallsManager.MyBall);
		Trigger<HoleController>(BallsManager.OtherBall);
		RestOf(BallsManager.OtherBall);
		Assert.Equal("It was pure win.", Result());
	}

	[Fact]
	public void PureWinIsSavedAndTheRivalsBoosterIsShown()
	{
		JoinMatchRoom(MatchInfo.MultiplayerType.oneVsOne);
		PhotonPlayer rival = AddRival();
		MyShot(true);
		Assert.False(MatchManager.ItIsMyTurn);

		PhotonNetwork.OnEventCall(1, new object[] { 0f, 0f, 1f, 0.3f, false }, rival.ID);
		Host.Frame();
		// Event code 2 carries the rival's booster. Stop Ball zeroes the other ball's velocity at
		// once and shows the hint.
		PhotonNetwork.OnEventCall(2, (int)BoostersInfo.BoosterType.stopBall, rival.ID);
		Assert.Equal("Opponent used Stop Ball booster!", Scenes.TextOf(BoosterHintsPanel.Instance, "hintText"));
		Assert.Equal(Vector3.zero, BallsManager.OtherBall.cachedRigidbody.velocity);
		RestOf(BallsManager.OtherBall);

		Assert.Equal("It was pure win.", Result());
		Assert.Equal(1, MatchManager.Instance.MyPlayer.gamesWon);
		// The communicator's private queue holds exactly one command after the win, and it empties
		// once the server answers. The rival's booster leaves the local player's two tokens
		// untouched.
		var sent = Host.Get<List<SentCommand>>(NetworkCommunicator.Instance, "sentCommands");
		Assert.Single(sent);
		Assert.True(Scenes.RunUntil(() => sent.Count == 0));
		Assert.Equal(2, UserInfo.PlayerData.boosterTokens);
	}

	[Fact]
	public void EqualShotsInATournamentGoToTheQuickerPlayerWhoGoesOnToTheNextStage()
	{
		// A tournament room name is set before joining, as the tournament flow leaves it.
		MatchInfo.LastRoomName = "tm flow 0 1 2";
		JoinMatchRoom(MatchInfo.MultiplayerType.tournament);
		PhotonPlayer rival = AddRival();
		MyShot(true);
		// Waiting 2 s before the rival's shot makes the rival the slower player. Both hole in one
		// shot, so the tie goes to the local player.
		Scenes.Run(2f);
		RivalShot(rival, true);

		Assert.Equal("You won because you took less time for shots.", Result());
		Assert.True(Scenes.RunUntil(() => Application.loadedLevel == SceneInfo.TournamentFlowSceneIndex));
		Assert.Equal(MatchInfo.TournamentStage.semiFinal, MatchInfo.LastTournamentStage);
	}

	[Fact]
	public void AfterSixMinutesTheQuickerPlayerWinsByTime()
	{
		// Seven minutes in the menus first: the server clock is past the match's six minutes.
		Host.Frame(420f);
		MatchInfo.LastRoomName = "tm flow 0 1 2";
		JoinMatchRoom(MatchInfo.MultiplayerType.tournament);
		PhotonPlayer rival = AddRival();
		Host.Frame();
		// The timer reads 5:59 even though 420 s have already passed before the match, so it
		// counts from the match start.
		Assert.Equal("5:59", Scenes.TextOf(InGameCanvas.Instance, "timerText"));
		MyShot();
		Scenes.Run(3f);
		RivalShot(rival);
		// The loop advances one second per frame until the match ends or six minutes pass. The
		// rival took the extra 3 s, so the local player wins by time.
		for (int second = 0; second < 360 && MatchManager.MatchIsPlayed; second++)
			Host.Frame(1f);

		Assert.Equal("0:00", Scenes.TextOf(InGameCanvas.Instance, "timerText"));
		Assert.Equal(MatchWinningLogic.GetDescription(true, MatchWinningLogic.WinReason.wonTournamentByTime), Result());
	}

	[Fact]
	public void WhenTheRivalIsMasterItsWinnerByTimeEndsTheMatchHere()
	{
		MatchInfo.LastRoomName = "tm flow 0 1 2";
		JoinMatchRoom(MatchInfo.MultiplayerType.tournament);
		PhotonPlayer rival = AddRival();
		Host.Broadcast("OnApplicationPause", true);
		Host.Broadcast("OnApplicationPause", false);
		Assert.True(Scenes.RunUntil(() => MatchManager.MatchIsPlayed));
		// After the rejoin the rival is the master client. Running the timer to 0:00 here does not
		// end the match.
		Assert.False(PhotonNetwork.isMasterClient);
		RivalShot(rival);
		for (int second = 0; second < 360; second++)
			Host.Frame(1f);
		Assert.Equal("0:00", Scenes.TextOf(InGameCanvas.Instance, "timerText"));
		Assert.True(MatchManager.MatchIsPlayed);

		// The rival's client, the master, chose me as the winner by time.
		PhotonNetwork.OnEventCall(3, UserInfo.ID, rival.ID);
		Assert.Equal(MatchWinningLogic.GetDescription(true, MatchWinningLogic.WinReason.wonTournamentByTime), Result());
		Assert.True(Scenes.RunUntil(() => Application.loadedLevel == SceneInfo.TournamentFlowSceneIndex));
		Assert.Equal(MatchInfo.TournamentStage.semiFinal, MatchInfo.LastTournamentStage);
	}
}

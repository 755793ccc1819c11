using UnityEngine;

/// <summary>
/// Runs a match: whose turn it is, the shots and the end. Single player is always my turn and is
/// played from the start; a multiplayer match starts once the room holds both players, and my shots,
/// my boosters and the master's end by time are sent to the other client.
/// </summary>
public class MatchManager : MonoBehaviour
{
	const byte shotEventCode = 1;
	const byte boosterEventCode = 2;
	const byte timeOverEventCode = 3;

	public static MatchManager Instance;
	public static System.Action onTurnChanged;
	public static bool ItIsMyTurn;
	public static bool MatchIsPlayed;

	public PlayerInMatch MyPlayer { get; private set; }
	public PlayerInMatch OtherPlayer { get; private set; }

	[SerializeField]
	private GameObject oneVsOneConnectionManager;
	[SerializeField]
	private GameObject tournamentConnectionManager;

	MatchWinningLogic logic;
	/// <summary>
	/// A shot's time runs from when the ball was handed over until it is shot.
	/// </summary>
	float turnStartTime;
	float lastShotTime;

	void Awake()
	{
		Instance = this;
		MyPlayer = new PlayerInMatch(UserInfo.ID);
		OtherPlayer = null;

		ItIsMyTurn = MatchInfo.ItIsSingleplayer;
		MatchIsPlayed = MatchInfo.ItIsSingleplayer;
		GameInputController.IsEnabled = MatchInfo.ItIsSingleplayer;

		if (MatchInfo.ItIsSingleplayer)
		{
			logic = new SingleplayerLogic(MyPlayer);
		}
		else if (MatchInfo.LastMultiplayerType == MatchInfo.MultiplayerType.tournament)
		{
			tournamentConnectionManager.SetActive(true);
		}
		else
		{
			oneVsOneConnectionManager.SetActive(true);
		}
	}

	void OnEnable()
	{
		TournamentMatchTimer.onTimeIsOver += TimeIsOver;
		PhotonNetwork.OnEventCall += EventReceived;
	}

	void OnDisable()
	{
		TournamentMatchTimer.onTimeIsOver -= TimeIsOver;
		PhotonNetwork.OnEventCall -= EventReceived;
	}

	/// <summary>
	/// The match starts in the first frame that finds both players in the room, after the connection
	/// managers have handled the join.
	/// </summary>
	void Update()
	{
		if (OtherPlayer == null && PhotonNetwork.room != null && PhotonNetwork.room.playerCount == 2)
		{
			StartMatch();
		}
	}

	void StartMatch()
	{
		PhotonPlayer other = PhotonNetwork.otherPlayers[0];
		OtherPlayer = new PlayerInMatch(other.GetServerId());
		logic = new MultiplayerLogic(MyPlayer, OtherPlayer);
		BallsManager.Instance.CreateEnemyBall(other.GetBallSkinId(), other.GetAimPointerId());

		MatchIsPlayed = true;
		GameInputController.IsEnabled = true;
		ConnectingCanvas.Instance.ShowCanvas(false);
		TournamentMatchTimer.StartTimer();

		// The master client plays first.
		SetTurn(PhotonNetwork.isMasterClient);
	}

	void SetTurn(bool myTurn)
	{
		ItIsMyTurn = myTurn;
		turnStartTime = Time.time;

		if (onTurnChanged != null)
		{
			onTurnChanged();
		}
	}

	public void BallWasShot(BallBehaviour ball, Vector3 direction, float power, bool chip)
	{
		lastShotTime = Time.time - turnStartTime;

		if (chip)
		{
			BoosterWasUsed(ball, BoostersInfo.BoosterType.chipBall);
		}

		if (ball == BallsManager.MyBall && !MatchInfo.ItIsSingleplayer)
		{
			PhotonNetwork.RaiseEvent(shotEventCode, new object[] { direction.x, direction.y, direction.z, power, chip }, true, null);
		}
	}

	/// <summary>
	/// The shot has ended: it is counted, the end of the match checked, and in multiplayer the turn
	/// passes to the other player unless that one has holed.
	/// </summary>
	public void BallStopped(BallBehaviour ball)
	{
		if (!MatchIsPlayed)
			return;

		bool itIsMyBall = ball == BallsManager.MyBall;
		PlayerInMatch player = itIsMyBall ? MyPlayer : OtherPlayer;
		player.AddShot(lastShotTime);
		turnStartTime = Time.time;

		if (MatchInfo.ItIsSingleplayer)
		{
			if (MyPlayer.playerBallInHole)
			{
				logic.CheckEndGame();
			}
			return;
		}

		logic.CheckEndGame();

		PlayerInMatch nextPlayer = itIsMyBall ? OtherPlayer : MyPlayer;
		if (MatchIsPlayed && !nextPlayer.playerBallInHole)
		{
			SetTurn(!itIsMyBall);
		}
	}

	public void BallFellOut(int ownerId)
	{
		BallsManager.GetBall(ownerId).BallFellOut();
	}

	public void BallFellInHole(int ownerId)
	{
		PlayerInMatch player = ownerId == MyPlayer.playerServerId ? MyPlayer : OtherPlayer;
		player.playerBallInHole = true;
	}

	/// <summary>
	/// A booster of mine that took effect is spent and shown to the other player.
	/// </summary>
	public void BoosterWasUsed(BallBehaviour ball, BoostersInfo.BoosterType booster)
	{
		if (ball != BallsManager.MyBall)
			return;

		InGameBoostersPanel.Instance.BoosterWasUsed(booster);

		// -1 tokens means unlimited.
		if (UserInfo.PlayerData.boosterTokens > 0)
		{
			UserInfo.PlayerData.boosterTokens--;
		}

		if (!MatchInfo.ItIsSingleplayer)
		{
			PhotonNetwork.RaiseEvent(boosterEventCode, (int)booster, true, null);
		}
	}

	void EventReceived(byte eventCode, object content, int senderId)
	{
		if (eventCode == shotEventCode)
		{
			object[] shot = (object[])content;
			BallsManager.OtherBall.Shoot(new Vector3((float)shot[0], (float)shot[1], (float)shot[2]), (float)shot[3], (bool)shot[4]);
		}
		else if (eventCode == boosterEventCode)
		{
			BoostersInfo.BoosterType booster = (BoostersInfo.BoosterType)(int)content;
			BoosterHintsPanel.Instance.ShowBoosterUsageHint(booster);

			if (booster == BoostersInfo.BoosterType.stopBall)
			{
				BallsManager.OtherBall.ActivateStopBallBooster();
			}
			else if (booster == BoostersInfo.BoosterType.speedBoost)
			{
				BallsManager.OtherBall.ActivateSpeedUpBooster();
			}
		}
		else if (eventCode == timeOverEventCode && MatchIsPlayed)
		{
			MatchEnded(false, (int)content, MatchWinningLogic.WinReason.wonTournamentByTime);
		}
	}

	/// <summary>
	/// Only the master client's timer ends the match; the winner it chose reaches the other client.
	/// </summary>
	void TimeIsOver()
	{
		if (MatchIsPlayed)
		{
			logic.EndTournamentByTime();
		}
	}

	/// <summary>
	/// The winner's client saves the result; a tournament winner goes on to the next stage.
	/// </summary>
	public void MatchEnded(bool itIsDraw, int winnerId, MatchWinningLogic.WinReason winReason)
	{
		MatchIsPlayed = false;
		GameInputController.IsEnabled = false;

		if (winReason == MatchWinningLogic.WinReason.wonTournamentByTime && PhotonNetwork.isMasterClient)
		{
			PhotonNetwork.RaiseEvent(timeOverEventCode, winnerId, true, null);
		}

		bool iAmWinner = !itIsDraw && winnerId == MyPlayer.playerServerId;
		string description = MatchWinningLogic.GetDescription(iAmWinner, winReason);
		InGameCanvas.Instance.ShowMatchResult(itIsDraw ? "Draw." : description);

		if (itIsDraw)
			return;

		(iAmWinner ? MyPlayer : OtherPlayer).gamesWon++;

		if (!iAmWinner)
			return;

		NetworkCommunicator.Instance.SaveMatchResult(winnerId, description, (int errorId) =>
		{
			if (errorId != 0 || MatchInfo.LastMultiplayerType != MatchInfo.MultiplayerType.tournament)
				return;

			MatchInfo.LastTournamentStage += 1;

			if (MatchInfo.LastTournamentStage == MatchInfo.TournamentStage.winner)
			{
				TournamentWinnerCanvas.Instance.SetTournamentWinner(winReason);
			}
			else
			{
				Application.LoadLevel(SceneInfo.TournamentFlowSceneIndex);
			}
		});
	}

	public void SinleplayerMatchEnded(bool isWin, int stars)
	{
		MatchIsPlayed = false;
		GameInputController.IsEnabled = false;

		if (isWin)
		{
			SingleplayerLevelsInfo.SaveStars(MatchInfo.LastSingleplayerLevelIndex, stars);
		}

		InGameCanvas.Instance.ShowMatchResult(string.Format("{0} Stars: {1}", MatchWinningLogic.GetDescription(isWin, MatchWinningLogic.WinReason.pureWin), stars));
	}
}

/*
 * Covers the tournament: the bracket room, pairing for the next stage, and an opponent who never
 * arrives. The constructor sets the tournament type and server ID 11, so room names and opponent
 * IDs in these tests are built around 11.
 */
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TournamentTests : GameTest
{
	public TournamentTests()
	{
		MatchInfo.LastMultiplayerType = MatchInfo.MultiplayerType.tournament;
		UserInfo.ID = 11;
	}

	[Fact]
	public void FullFlowRoomKeepsTheBracketAndTheSemiFinalistsMeetInOneMatchRoom()
	{
		MatchInfo.LastTournamentStage = MatchInfo.TournamentStage.semiFinal;
		Application.LoadLevel(SceneInfo.TournamentFlowSceneIndex);
		Assert.True(Scenes.RunUntil(() => PhotonNetwork.room != null));
		Host.Frame();
		PhotonPlayer[] others = Enumerable.Range(2, 7).Select(slot => new PhotonPlayer("P" + slot)).ToArray();
		foreach (PhotonPlayer other in others)
		{
			// The digit in each name sets the player: P2 gets server ID 12 and level 2, and so on
			// up to P8 with 18 and level 8.
			other.SetServerId(10 + other.name[1] - '0');
			other.SetLevel(other.name[1] - '0');
			PhotonNetwork.AddPlayer(other);
		}
		Host.Frame();
		// Removing others[4], which is P6, leaves its slot (slots[5]) showing the offline text.
		PhotonNetwork.RemovePlayer(others[4]);
		Scenes.Run(0.1f);

		var slots = Host.FindAll<TournamentFlowElement>();
		Assert.Equal(new[] { "Player", "P2", "P3", "P4", "P5", "P6", "P7", "P8" }, slots.Select(s => Scenes.TextOf(s, "userName")));
		Assert.Equal("5", Scenes.TextOf(slots[4], "userLevel"));
		Assert.Equal(new[] { "me", "lost", "other" }, slots.Take(3).Select(s => Host.Get<Image>(s, "elementImage").sprite.name));
		Assert.True(Host.Get<GameObject>(slots[5], "offlineTextObject").activeSelf);
		Assert.Equal(SceneInfo.TournamentFlowSceneIndex, Application.loadedLevel);

		// P4 won its quarter final against P3.
		PhotonNetwork.room.SetCustomProperties(new Hashtable { { "st14", 1 } });
		Host.Frame();
		Assert.Equal(string.Format("tm {0} 1 11 14", MatchInfo.LastTournamentFlowRoomName), MatchInfo.LastRoomName);
		Assert.Equal(14, MatchInfo.LastTournamentOpponentId);
		Assert.Equal(SceneInfo.GameMultiplayerSceneIndex, Application.loadedLevel);
	}

	[Fact]
	public void OpponentWhoNeverComesGivesTheWinAfter25Seconds()
	{
		MatchInfo.LastRoomName = "tm flow 0 11 12";
		MatchInfo.LastTournamentOpponentId = 12;
		Application.LoadLevel(SceneInfo.GameMultiplayerSceneIndex);
		Assert.True(Scenes.RunUntil(() => PhotonNetwork.room != null));
		Scenes.Run(24f);
		Assert.Equal(SceneInfo.GameMultiplayerSceneIndex, Application.loadedLevel);
		// At 24 s the client is still waiting in the match scene. Shortly after that it returns to
		// the flow with the semi-final reached.
		Assert.True(Scenes.RunUntil(() => Application.loadedLevel == SceneInfo.TournamentFlowSceneIndex));
		Assert.Equal(MatchInfo.TournamentStage.semiFinal, MatchInfo.LastTournamentStage);

		MatchInfo.LastTournamentStage = MatchInfo.TournamentStage.final;
		Application.LoadLevel(SceneInfo.GameMultiplayerSceneIndex);
		// 25 s of game time, then two server commands that take real time.
		Assert.True(Scenes.RunUntil(() => Host.Get<GameObject>(TournamentWinnerCanvas.Instance, "canvasObject").activeSelf, 60f));
		Assert.Equal("Your opponent seems to be lost.", Scenes.TextOf(TournamentWinnerCanvas.Instance, "winText"));
		// In a final, the same no-show crowns the local player tournament winner.
		Assert.Equal(MatchInfo.TournamentStage.winner, MatchInfo.LastTournamentStage);
	}
}

/// <summary>
/// What the next or current match is: its type, level, rooms and tournament progress. Kept across
/// scene loads.
/// </summary>
public static class MatchInfo
{
	public enum MultiplayerType { oneVsOne, tournament, singlePlayer }

	/// <summary>
	/// A tournament stage is the number of matches won in it.
	/// </summary>
	public enum TournamentStage { quarterFinal, semiFinal, final, winner }

	public static MultiplayerType LastMultiplayerType = MultiplayerType.singlePlayer;
	public static int LastMatchTypeId;
	public static string LastRoomName;
	public static string LastTournamentFlowRoomName;
	public static int LastTournamentOpponentId;
	public static TournamentStage LastTournamentStage;
	public static bool LastTournamentOpponentWasLost;
	public static int LastLevelLocation;
	public static int LastLevelNumber;
	public static int LastSingleplayerLevelIndex;

	public static bool ItIsSingleplayer
	{
		get
		{
			return LastMultiplayerType == MultiplayerType.singlePlayer;
		}
	}

	/// <summary>
	/// Forgets the last match; the chosen multiplayer type stays.
	/// </summary>
	public static void ClearInfo()
	{
		LastMatchTypeId = 0;
		LastRoomName = string.Empty;
		LastTournamentFlowRoomName = string.Empty;
		LastTournamentOpponentId = 0;
		LastTournamentStage = TournamentStage.quarterFinal;
		LastTournamentOpponentWasLost = false;
		LastLevelLocation = 0;
		LastLevelNumber = 0;
		LastSingleplayerLevelIndex = 0;
	}
}

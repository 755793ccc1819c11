using UnityEngine;
using ExitGames.Client.Photon;

/// <summary>
/// The tournament bracket. Slots go to the players in the order they came into the flow room; once
/// the room is full the master client keeps that order, with names and levels, as room properties,
/// and every player records its stage there. A player meets the one at its stage from the other
/// half of its block of 2^(stage+1) slots.
/// </summary>
public class TournamentFlowCanvas : MonoBehaviour
{
	const string bracketIdsKey = "bid";
	const string bracketNamesKey = "bnm";
	const string bracketLevelsKey = "blv";
	const string stageKey = "st";

	public static TournamentFlowCanvas Instance;

	[SerializeField] TournamentFlowElement[] elements;

	bool joinedRoom;

	void Awake()
	{
		Instance = this;
	}

	void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
	{
		UpdatePlayers();
	}

	public void UpdatePlayers()
	{
		Room room = PhotonNetwork.room;
		int[] ids = (int[])room.customProperties[bracketIdsKey];
		string[] names = (string[])room.customProperties[bracketNamesKey];
		int[] levels = (int[])room.customProperties[bracketLevelsKey];
		bool bracketIsStored = ids != null;

		if (!bracketIsStored)
		{
			PhotonPlayer[] players = PhotonNetwork.playerList;
			ids = new int[elements.Length];
			names = new string[elements.Length];
			levels = new int[elements.Length];

			for (int i = 0; i < players.Length && i < elements.Length; i++)
			{
				ids[i] = players[i].GetServerId();
				names[i] = players[i].name;
				levels[i] = players[i].GetLevel();
			}

			if (PhotonNetwork.isMasterClient && players.Length == TournamentFlowConnectionManager.maxPlayers)
			{
				room.SetCustomProperties(new Hashtable { { bracketIdsKey, ids }, { bracketNamesKey, names }, { bracketLevelsKey, levels } });
			}
		}

		for (int i = 0; i < elements.Length; i++)
		{
			if (ids[i] == 0)
				continue;

			PlayerData data = new PlayerData(names[i], ids[i]);
			data.level = levels[i];
			bool isOnline = FindPlayer(ids[i]) != null;
			elements[i].Init(data, isOnline, IsLooser(ids, i));
			elements[i].UpdateOnlineStatus(isOnline);
		}

		if (joinedRoom && bracketIsStored)
		{
			StartMatchWithOpponent(ids);
		}
	}

	public void JoinedRoom()
	{
		MatchInfo.LastTournamentFlowRoomName = PhotonNetwork.room.name;
		PhotonNetwork.room.SetCustomProperties(new Hashtable { { stageKey + UserInfo.ID, (int)MatchInfo.LastTournamentStage } });
		joinedRoom = true;

		UpdatePlayers();
	}

	void StartMatchWithOpponent(int[] ids)
	{
		int mySlot = System.Array.IndexOf(ids, UserInfo.ID);
		int myStage = (int)MatchInfo.LastTournamentStage;
		int opponentSlot = FindOpponentSlot(ids, mySlot, myStage);

		if (mySlot < 0 || opponentSlot < 0 || FindPlayer(ids[opponentSlot]) == null)
			return;

		// Both players derive the same room name.
		int opponentId = ids[opponentSlot];
		MatchInfo.LastRoomName = string.Format("tm {0} {1} {2} {3}", PhotonNetwork.room.name, myStage, System.Math.Min(UserInfo.ID, opponentId), System.Math.Max(UserInfo.ID, opponentId));
		MatchInfo.LastTournamentOpponentId = opponentId;
		Application.LoadLevel(SceneInfo.GameMultiplayerSceneIndex);
	}

	/// <summary>
	/// The slot of the player at this stage in the other half of the block, -1 when there is none.
	/// </summary>
	int FindOpponentSlot(int[] ids, int slot, int stage)
	{
		int otherHalfStart = OtherHalfStart(slot, stage);

		for (int i = otherHalfStart; i < otherHalfStart + (1 << stage) && i < ids.Length; i++)
		{
			if (ids[i] != 0 && GetStage(ids[i]) == stage)
				return i;
		}
		return -1;
	}

	/// <summary>
	/// A player lost when someone from the other half of its block went past its stage.
	/// </summary>
	bool IsLooser(int[] ids, int slot)
	{
		int stage = GetStage(ids[slot]);
		int otherHalfStart = OtherHalfStart(slot, stage);

		for (int i = otherHalfStart; i < otherHalfStart + (1 << stage) && i < ids.Length; i++)
		{
			if (ids[i] != 0 && GetStage(ids[i]) > stage)
				return true;
		}
		return false;
	}

	/// <summary>
	/// A block at a stage has 2^(stage+1) slots; its other half starts where the stage's bit of the
	/// slot is flipped and the lower bits are cleared.
	/// </summary>
	int OtherHalfStart(int slot, int stage)
	{
		int half = 1 << stage;
		return (slot ^ half) & ~(half - 1);
	}

	int GetStage(int serverId)
	{
		object stage = PhotonNetwork.room.customProperties[stageKey + serverId];
		return stage == null ? 0 : (int)stage;
	}

	PhotonPlayer FindPlayer(int serverId)
	{
		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			if (player.GetServerId() == serverId)
				return player;
		}
		return null;
	}
}

// Stand-in for Photon PUN classic's PhotonNetwork, PhotonPlayer and Room: an in-process server
// holding rooms, joins and properties. Replies come on the next Host frame, as from a network;
// the host program plays the other clients through AddPlayer, RemovePlayer and OnEventCall.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string name;
	public Hashtable customProperties = new Hashtable();
	public bool isLocal { get; internal set; }

	public PhotonPlayer(string name)
	{
		this.name = name;
	}

	/// <summary>
	/// This only merges into the local table. Unlike PUN, nothing reaches other clients, and no
	/// OnPhotonPlayerPropertiesChanged message is sent.
	/// </summary>
	public void SetCustomProperties(Hashtable props)
	{
		customProperties.Merge(props);
	}
}

public class Room
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal PhotonPlayer master;
	internal int lastId;
	public string name { get; internal set; }
	public int playerCount => players.Count;
	public int maxPlayers;
	public Hashtable customProperties = new Hashtable();
	public bool visible;

	internal bool full => maxPlayers > 0 && playerCount >= maxPlayers;

	public void SetCustomProperties(Hashtable props)
	{
		customProperties.Merge(props);
		Host.Later(() =>
		{
			if (PhotonNetwork.room == this)
				Host.Broadcast("OnPhotonCustomRoomPropertiesChanged", props);
		});
	}

	internal void Join(PhotonPlayer p)
	{
		p.ID = ++lastId;
		players.Add(p);
		master ??= p;
	}

	// Returns whether the master changed; a room left empty is dropped.
	internal bool Leave(PhotonPlayer p)
	{
		players.Remove(p);
		if (players.Count == 0)
			PhotonNetwork.rooms.Remove(this);
		if (master != p)
			return false;
		master = players.FirstOrDefault();
		return true;
	}
}

public static class PhotonNetwork
{
	public delegate void EventCallback(byte eventCode, object content, int senderId);
	public static EventCallback OnEventCall;

	internal static readonly List<Room> rooms = new List<Room>();
	public static bool connected { get; private set; }
	public static PhotonPlayer player { get; private set; }
	public static Room room { get; private set; }

	public static PhotonPlayer[] playerList => room == null ? new PhotonPlayer[0] : room.players.ToArray();
	public static PhotonPlayer[] otherPlayers => playerList.Where(p => !p.isLocal).ToArray();
	public static bool isMasterClient => room != null && room.master == player;
	/// <summary>
	/// This gives the local Time.time, whereas PUN gives the server's time, shared by the clients
	/// in the room.
	/// </summary>
	public static double time => connected ? Time.time : 0;

	static PhotonNetwork()
	{
		Reset();
		Host.onReset += Reset;
	}

	static void Reset()
	{
		rooms.Clear();
		connected = false;
		room = null;
		player = new PhotonPlayer("") { isLocal = true };
	}

	/// <summary>
	/// gameVersion is ignored here, whereas PUN only matches players who connect with the same game
	/// version.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		Host.Later(() =>
		{
			connected = true;
			Host.Broadcast("OnConnectedToMaster");
		});
		return true;
	}

	public static void Disconnect()
	{
		if (!connected)
			return;
		room?.Leave(player);
		room = null;
		connected = false;
		Host.Broadcast("OnDisconnectedFromPhoton");
	}

	// Queues a request to the server; it is dropped if the client has disconnected by then.
	static bool Send(Action request)
	{
		Host.Later(() =>
		{
			if (connected)
				request();
		});
		return connected;
	}

	static void Enter(Room r)
	{
		r.Join(player);
		room = r;
		Host.Broadcast("OnJoinedRoom");
	}

	public static bool JoinRoom(string roomName)
	{
		return Send(() =>
		{
			Room r = rooms.FirstOrDefault(x => x.name == roomName && !x.full);
			if (r == null)
				Host.Broadcast("OnPhotonJoinRoomFailed");
			else
				Enter(r);
		});
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, int expectedMaxPlayers)
	{
		return Send(() =>
		{
			Room r = rooms.FirstOrDefault(x => x.visible && !x.full
				&& (expectedMaxPlayers == 0 || x.maxPlayers == expectedMaxPlayers)
				&& (expectedCustomRoomProperties == null || expectedCustomRoomProperties.All(e => x.customProperties.TryGetValue(e.Key, out object v) && Equals(v, e.Value))));
			if (r == null)
				Host.Broadcast("OnPhotonRandomJoinFailed");
			else
				Enter(r);
		});
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return Send(() =>
		{
			if (rooms.Any(x => x.name == roomName))
			{
				Host.Broadcast("OnPhotonCreateRoomFailed");
				return;
			}
			var r = new Room { name = roomName, maxPlayers = roomOptions.maxPlayers, visible = roomOptions.isVisible };
			if (roomOptions.customRoomProperties != null)
				r.customProperties.Merge(roomOptions.customRoomProperties);
			rooms.Add(r);
			Enter(r);
		});
	}

	// No other real client listens here, so what is sent reaches no one.
	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
	{
		return connected && room != null;
	}

	public static void AddPlayer(PhotonPlayer other)
	{
		room.Join(other);
		Host.Later(() => Host.Broadcast("OnPhotonPlayerConnected", other));
	}

	public static void RemovePlayer(PhotonPlayer other)
	{
		Room r = rooms.First(x => x.players.Contains(other));
		bool switched = r.Leave(other);
		if (r != room)
			return;
		Host.Later(() =>
		{
			Host.Broadcast("OnPhotonPlayerDisconnected", other);
			if (switched)
				Host.Broadcast("OnMasterClientSwitched", r.master);
		});
	}
}

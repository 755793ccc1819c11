// Stand-in for Photon PUN classic's small types (Photon.MonoBehaviour, ExitGames Hashtable, room
// options, lobby, event options, stream and message info): only what the game's scripts use.
using System.Collections.Generic;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
	}
}

namespace ExitGames.Client.Photon
{
	// Like Photon's Hashtable, a missing key reads as null.
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get
			{
				TryGetValue(key, out object value);
				return value;
			}
			set { base[key] = value; }
		}

		internal void Merge(Hashtable props)
		{
			foreach (KeyValuePair<object, object> e in props)
				base[e.Key] = e.Value;
		}
	}
}

public class RoomOptions
{
	public string[] customRoomPropertiesForLobby;
	public ExitGames.Client.Photon.Hashtable customRoomProperties;
	public int maxPlayers;
	public bool isVisible = true;
}

public class TypedLobby
{
}

public class RaiseEventOptions
{
}

public enum DisconnectCause
{
}

public class PhotonStream
{
}

public class PhotonMessageInfo
{
}

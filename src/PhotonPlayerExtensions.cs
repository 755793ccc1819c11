/*
 * Stores four integers of game data per Photon player as custom properties under short string
 * keys, so that other clients in the room can read them. Each setter and getter is a thin wrapper
 * over SetProperty or GetProperty with its own key.
 */
using ExitGames.Client.Photon;

/// <summary>
/// The player's game data as Photon custom properties, for the other clients to read.
/// </summary>
public static class PhotonPlayerExtensions
{
	/// <summary>
	/// Setters and getters share these keys, so a value set under any other key reads back as 0.
	/// </summary>
	const string serverIdKey = "sid";
	const string levelKey = "lvl";
	const string ballSkinKey = "bsk";
	const string aimPointerKey = "apt";

	public static void SetServerId(this PhotonPlayer player, int serverId)
	{
		SetProperty(player, serverIdKey, serverId);
	}

	public static void SetLevel(this PhotonPlayer player, int level)
	{
		SetProperty(player, levelKey, level);
	}

	public static void SetBallSkinId(this PhotonPlayer player, int ballSkinId)
	{
		SetProperty(player, ballSkinKey, ballSkinId);
	}

	public static void SetAimPointerId(this PhotonPlayer player, int aimPointerId)
	{
		SetProperty(player, aimPointerKey, aimPointerId);
	}

	public static int GetServerId(this PhotonPlayer player)
	{
		return GetProperty(player, serverIdKey);
	}

	public static int GetLevel(this PhotonPlayer player)
	{
		return GetProperty(player, levelKey);
	}

	public static int GetBallSkinId(this PhotonPlayer player)
	{
		return GetProperty(player, ballSkinKey);
	}

	public static int GetAimPointerId(this PhotonPlayer player)
	{
		return GetProperty(player, aimPointerKey);
	}

	static void SetProperty(PhotonPlayer player, string key, int value)
	{
		// Each call sends a one-entry table, so setting one value leaves the player's other
		// properties as they were.
		player.SetCustomProperties(new Hashtable { { key, value } });
	}

	/// <summary>
	/// A property the player has not set reads 0.
	/// </summary>
	static int GetProperty(PhotonPlayer player, string key)
	{
		object value = player.customProperties[key];
		// A stored 0 cannot be told from a missing property, and a value stored as anything but an
		// int makes the unboxing cast throw InvalidCastException.
		return value == null ? 0 : (int)value;
	}
}

/// <summary>
/// The signed-in player. Signing in is not part of these scripts: whoever does it sets these.
/// </summary>
public static class UserInfo
{
	public static int ID;
	public static string UserName = string.Empty;
	public static PlayerData PlayerData = new PlayerData(string.Empty, 0);
	public static int CurrentBallSkin;
	public static int CurrentAimPointer;
	public static bool CurrentPowerBarIsSlow;
	/// <summary>
	/// Shop ids of the owned accessories.
	/// </summary>
	public static string AccessoriesString = string.Empty;
}

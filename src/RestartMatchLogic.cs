/// <summary>
/// Restarting a match is not part of these scripts; the flag tells the connection managers that a
/// restart is under way.
/// </summary>
public static class RestartMatchLogic
{
	public static bool RestartIsStarted;
}

public static class BoostersInfo
{
	public enum BoosterType { none, chipBall, speedBoost, stopBall, used }

	public static BoosterType LastSelectedBooster;
	/// <summary>
	/// The game scene that the booster scene opens.
	/// </summary>
	public static int LastSceneIndex;

	public static void ClearInfo()
	{
		LastSelectedBooster = BoosterType.none;
		LastSceneIndex = 0;
	}
}

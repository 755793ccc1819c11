/// <summary>
/// One digit a level: 0 to 3 are the stars of a passed level, above 3 a level not yet passed. A
/// new player has the first level open and the rest locked.
/// </summary>
public static class SingleplayerLevelsInfo
{
	public static string LevelsString = "4444444444";

	/// <summary>
	/// Keeps the stars when they are better than the stored ones; a passed level opens the next.
	/// </summary>
	public static void SaveStars(int levelIndex, int stars)
	{
		int storedStars = int.Parse(LevelsString[levelIndex].ToString());

		if (storedStars <= 3 && storedStars >= stars)
			return;

		LevelsString = LevelsString.Substring(0, levelIndex) + stars + LevelsString.Substring(levelIndex + 1);
	}
}

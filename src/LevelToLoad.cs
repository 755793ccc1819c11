/// <summary>
/// A serializable pair of location and level number, listed by LevelsManager.
/// </summary>
[System.Serializable]
public class LevelToLoad
{
	public int location;
	public int levelNumber;
}

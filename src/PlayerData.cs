/// <summary>
/// A player's name, id, level, coins and booster tokens; a new one starts at level 1.
/// </summary>
public class PlayerData
{
	public string name;
	public int id;
	public int level = 1;
	public int coins;
	/// <summary>
	/// -1 means unlimited tokens.
	/// </summary>
	public int boosterTokens;

	public PlayerData(string name, int id)
	{
		this.name = name;
		this.id = id;
	}
}

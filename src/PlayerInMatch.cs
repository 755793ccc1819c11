public class PlayerInMatch
{
	public int playerServerId;
	public int playerShots;
	public bool playerBallInHole;
	/// <summary>
	/// Average seconds the player took to make a shot.
	/// </summary>
	public float timePerShots;
	public int gamesWon;

	public PlayerInMatch(int playerServerId)
	{
		this.playerServerId = playerServerId;
	}

	public void AddShot(float shotTime)
	{
		timePerShots = (timePerShots * playerShots + shotTime) / (playerShots + 1);
		playerShots++;
	}
}

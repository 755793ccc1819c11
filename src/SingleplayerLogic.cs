/*
 * Scores a single-player level in stars against its par and reports them to MatchManager.
 */
using UnityEngine;

public class SingleplayerLogic : MatchWinningLogic
{
    public SingleplayerLogic(PlayerInMatch me)
    {
		myPlayer = me;
    }

	public override void Update() 
	{
	}

	public override void CheckEndGame()
	{
		if (Level.Instance == null)
		{
			Debug.LogError("No Levels.cs script attached");
			return;
		}	

		int winningStars = 0;

		int levelPar = Level.Instance.par;

		// With par 4: up to 3 shots earns 3 stars, 4 earns 2, 5 earns 1; 6 or more earns 0,
		// reported as a loss.
		if (myPlayer.playerShots <= levelPar - 1)
		{
			winningStars = 3;
		}
		else if(myPlayer.playerShots == levelPar)
		{
			winningStars = 2;
		}
		else if(myPlayer.playerShots == levelPar + 1)
		{
			winningStars = 1;
		}

		MatchManager.Instance.SinleplayerMatchEnded(winningStars > 0, winningStars);
	}
}

/*
 * Settles a two-player match from each player's holed state and shot count, ending it through
 * EndMatch. Holing in fewer shots wins; an equal holed count draws in one-versus-one and otherwise
 * goes to lower time per shot.
 */
using UnityEngine;

// Logic of match with 2 Players
public class MultiplayerLogic : MatchWinningLogic 
{
    public MultiplayerLogic(PlayerInMatch my, PlayerInMatch other)
    {
        myPlayer = my;
        otherPlayer = other;
    }

	public override void Update() 
	{
	    
	}

	public override void CheckEndGame()
	{
		if (myPlayer.playerBallInHole) 
		{
			// Holed in no more shots than the opponent, e.g. 3 against 4, or the opponent has not
			// holed yet.
			if (myPlayer.playerShots <= otherPlayer.playerShots)
			{
				if(!otherPlayer.playerBallInHole || myPlayer.playerShots < otherPlayer.playerShots)
				{
					EndMatch(false, myPlayer.playerServerId, WinReason.pureWin);
				}
				else 
				{
					// Both holed with equal shots.
					EndWithDraw();
				}
			}
			else if (otherPlayer.playerBallInHole)
			{
				// Opponent holed in fewer shots; if the opponent has not holed, the match keeps
				// going.
				EndMatch(false, otherPlayer.playerServerId, WinReason.pureWin);
			}
		}
		else if (otherPlayer.playerBallInHole)
		{
			if (otherPlayer.playerShots <= myPlayer.playerShots)
			{
				EndMatch(false, otherPlayer.playerServerId, WinReason.pureWin);
			}
		}
	}

	void EndWithDraw()
	{
		if (MatchInfo.LastMultiplayerType == MatchInfo.MultiplayerType.oneVsOne)
		{
			EndMatch (true, 0, WinReason.pureWin);
		}
		else
		{
			// Equal times award the other player.
			if(myPlayer.timePerShots < otherPlayer.timePerShots)
			{
				EndMatch(false, myPlayer.playerServerId, WinReason.winByTime);
			}
			else 
			{
				EndMatch(false, otherPlayer.playerServerId, WinReason.winByTime);
			}
		}
	}

	public override void EndTournamentByTime()
	{
		int winnerId = 0;
		if(myPlayer.gamesWon != otherPlayer.gamesWon)
		{
			if(myPlayer.gamesWon > otherPlayer.gamesWon)
			{
				winnerId = myPlayer.playerServerId;
			}
			else
			{
				winnerId = otherPlayer.playerServerId;
			}
		}
		else
		{
			// Equal games won: ties on time go to this player.
			if(myPlayer.timePerShots <= otherPlayer.timePerShots)
			{
				winnerId = myPlayer.playerServerId;
			}
			else
			{
				winnerId = otherPlayer.playerServerId;
			}
		}

		EndMatch(false, winnerId, WinReason.wonTournamentByTime);
	}
}

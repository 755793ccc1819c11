/*
 * Holds the two players of a match, turns a win reason and the player's side into the text shown
 * to them, and passes the end of a match on to MatchManager. The Update, CheckEndGame and
 * EndTournamentByTime hooks are empty here and do nothing unless a subclass overrides them.
 */
using UnityEngine;

public class MatchWinningLogic
{
    public PlayerInMatch myPlayer;
    public PlayerInMatch otherPlayer;

    /// <summary>
    /// Values run from 1 to 8, with none as 8. A default WinReason (0) therefore matches no member,
    /// and GetDescription returns "Unknown." for it.
    /// </summary>
    public enum WinReason
    {
        pureWin = 1,
        winByTime = 2,
        disconnected = 3,
        skippedTurns = 4,
        lostOpponentForTournament = 5,
        wonTournamentToSoon = 6,
        wonTournamentByTime = 7,

        none = 8,
    }

    /// <summary>
    /// The isWinner flag picks the winner's or the loser's wording for the same reason.
    /// </summary>
    public static string GetDescription(bool isWinner, WinReason reason)
    {
        switch (reason)
        {
            case WinReason.pureWin:
                if (isWinner) return "It was pure win.";
                return "It was pure loss.";

            case WinReason.winByTime:
                if (isWinner) return "You won because you took less time for shots.";
                return "Your opponent took less time for shots.";

            case WinReason.disconnected:
                if (isWinner) return "Your opponent left a game.";
                return "You left a game.";

            case WinReason.skippedTurns:
                if (isWinner) return "Your opponent left a game.";
                return "You skipped to many hits.";

            case WinReason.lostOpponentForTournament:
                if (isWinner) return "Your opponent seems to be lost.";
                return "Opponent lost.";

            case WinReason.wonTournamentToSoon:
                if (isWinner) return "It looks like all of your opponents\n have left this tournament.";
                return "All opponents disconnected.";

            case WinReason.wonTournamentByTime:
                if (isWinner) return "You run out of time reserved for this match.\nComputer chose you a winner.";
                return "You run out of time reserved for this match.\nComputer chose your opponent as a winner.";
        }

        // Reached for none and for any value outside the enum, since no case handles them.
        return "Unknown.";
    }

    /// <summary>
    /// Only passes its arguments through. The winner id and reason are acted on by
    /// MatchManager.Instance.
    /// </summary>
    public void EndMatch(bool itIsDraw, int winnerId, WinReason winReason)
    {
        MatchManager.Instance.MatchEnded(itIsDraw, winnerId, winReason);
    }

    public virtual void Update()
    {
    }

    public virtual void CheckEndGame()
    {
    }

    public virtual void EndTournamentByTime()
    {
    }
}

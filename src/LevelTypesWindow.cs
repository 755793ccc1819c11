/*
 * Shows one group of level options and records the matching match type in
 * MatchInfo.LastMultiplayerType. Other code reaches the window through the static Instance set in
 * Awake, calls ShowLevels to open a group, and calls HideLevels to deactivate all four groups.
 */
using UnityEngine;

//Показывает опции уровней 
public class LevelTypesWindow: MonoBehaviour
{
    [SerializeField]
    GameObject headsUpLevels;
    [SerializeField]
    GameObject tournamentLevels;
    [SerializeField]
    GameObject playWithFriendsLevels;
    [SerializeField]
    GameObject singlePlayerLevels;
    [SerializeField]
    public GameObject headsUpLevelsContain;
    [SerializeField]
    public GameObject tournamentLevelsContain;


    public static LevelTypesWindow Instance;

    /// <summary>
    /// Values start at 1, so a default 0 matches no case and ShowLevels does nothing.
    /// </summary>
    public enum LevelsOption { headsUp = 1, tournament, playWithFriends, singlePlayer }

    void Awake()
    {
        // Each Awake overwrites Instance, so the most recently awakened window is the one reached.
        Instance = this;
    }
    /// <summary>
    /// Opening a group leaves the other groups active unless HideLevels runs first.
    /// </summary>
    public void ShowLevels(LevelsOption levels)
    {
        switch (levels)
        {
            case LevelsOption.headsUp:
                headsUpLevels.SetActive(true);
                // Slides the container to local Y 0 over 0.6 seconds with an elastic ease.
                LeanTween.moveLocalY(headsUpLevelsContain, 0, 0.6f).setEase(LeanTweenType.easeInOutElastic);
                MatchInfo.LastMultiplayerType = MatchInfo.MultiplayerType.oneVsOne;
                break;
            case LevelsOption.tournament:
                tournamentLevels.SetActive(true);
                LeanTween.moveLocalY(tournamentLevelsContain, 0, 0.6f).setEase(LeanTweenType.easeInOutElastic);
                MatchInfo.LastMultiplayerType = MatchInfo.MultiplayerType.tournament;
                break;
            case LevelsOption.playWithFriends:
                playWithFriendsLevels.SetActive(true);
                // Play-with-friends records oneVsOne, the same type as heads-up.
                MatchInfo.LastMultiplayerType = MatchInfo.MultiplayerType.oneVsOne;
                break;
            case LevelsOption.singlePlayer:
                singlePlayerLevels.SetActive(true);
                MatchInfo.LastMultiplayerType = MatchInfo.MultiplayerType.singlePlayer;
                break;
        }
    }
    public void HideLevels()
    {
        singlePlayerLevels.SetActive(false);
        playWithFriendsLevels.SetActive(false);
        tournamentLevels.SetActive(false);
        headsUpLevels.SetActive(false);
    }
}

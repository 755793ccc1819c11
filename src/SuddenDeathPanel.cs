/*
 * While enabled, plays a sudden-death notice on turn changes in a multiplayer match. It fires when
 * it is the local player's turn, the opponent's ball is holed but theirs is not, and they have
 * fewer shots.
 */
using UnityEngine;

public class SuddenDeathPanel : MonoBehaviour {

	[SerializeField] Animator suddenDeathAnimator;

	void OnEnable(){
		MatchManager.onTurnChanged += ShowNotification;
	}

	void ShowNotification ()
	{
		if (MatchInfo.ItIsSingleplayer || !MatchManager.ItIsMyTurn || MatchManager.Instance.MyPlayer == null || MatchManager.Instance.OtherPlayer == null)
			return;

		if(!MatchManager.Instance.MyPlayer.playerBallInHole && MatchManager.Instance.OtherPlayer.playerBallInHole && MatchManager.Instance.MyPlayer.playerShots < MatchManager.Instance.OtherPlayer.playerShots){
			suddenDeathAnimator.SetTrigger("showIt");
		}
	}

	void OnDisable(){
		MatchManager.onTurnChanged -= ShowNotification;
	}
}

/*
 * Reports a ball entering this trigger to the match as fallen out, by owner.
 */
using UnityEngine;

public class GameOverTrigger:MonoBehaviour
{
	private void OnTriggerEnter(Collider hit)
	{
		var ball = hit.GetComponent<BallBehaviour>();
		if (ball != null)
		{
		    MatchManager.Instance.BallFellOut(BallsManager.GetOwnerId(ball));
		}
	}
}

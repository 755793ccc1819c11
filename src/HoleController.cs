/*
 * Counts each ball once when it enters the hole: plays a sound, tells the ball, then reports its
 * owner to the match.
 */
using System.Collections.Generic;
using Sounds;
using UnityEngine;

public class HoleController : MonoBehaviour
{
    List<int> ballsInHole;

    void Start()
    {
        ballsInHole = new List<int>();
    }

	void OnTriggerEnter(Collider hit)
	{
		var ball = hit.GetComponent<BallBehaviour>();
        int ballId = ball != null ? ball.gameObject.GetInstanceID() : 0;

        // Instance IDs keep a ball that re-enters the trigger from scoring twice.
        if (ball != null && ! ballsInHole.Contains(ballId))
		{
			SoundsManager.Instance.Play(SoundKeys.BallInHole);
            ballsInHole.Add(ballId);
			ball.BallFellInHole();
            MatchManager.Instance.BallFellInHole(BallsManager.GetOwnerId(ball));
		}
	}
}

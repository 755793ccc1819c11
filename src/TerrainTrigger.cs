/*
 * Reports a ball entering this terrain trigger to the match as fallen out.
 */
using UnityEngine;

public class TerrainTrigger:MonoBehaviour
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

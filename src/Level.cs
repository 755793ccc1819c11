/*
 * Makes the level's par reachable through the static Instance set on Awake.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
	public static Level Instance;

	public int par;

	void Awake()
	{
		Instance = this;
	}
}

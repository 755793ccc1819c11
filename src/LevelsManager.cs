using System.Collections.Generic;
using UnityEngine;

public class LevelsManager : MonoBehaviour
{
	public static LevelsManager Instance;

	/// <summary>
	/// Single player levels in the order of the level select.
	/// </summary>
	public List<LevelToLoad> levels;

	void Awake()
	{
		Instance = this;
	}
}

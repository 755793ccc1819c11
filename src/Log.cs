/*
 * Passes messages on to Unity's Debug.Log and Debug.LogError.
 */
using UnityEngine;

public static class Log
{
	public static void Simple(string message)
	{
		Debug.Log(message);
	}

	public static void Error(string message)
	{
		Debug.LogError(message);
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Sends the game's commands to its server, each POSTed in a coroutine; a callback gets 0 or the
/// server's error id. A command that fails on the network is kept for RetryFailedCommands while the
/// no-connection dialogue shows.
/// </summary>
public class NetworkCommunicator : MonoBehaviour
{
	[Serializable]
	class TournamentMatchData
	{
		public int userId;
		public int opponentId;
	}

	[Serializable]
	class MatchResultData
	{
		public int winnerId;
		public string description;
	}

	public static NetworkCommunicator Instance;

	[SerializeField] string serverUrl;
	[SerializeField] NetworkBlockingCanvas blockingCanvas;

	List<SentCommand> sentCommands = new List<SentCommand>();

	void Awake()
	{
		Instance = this;
	}

	public void StartTournamentMatch(int userId, int opponentId, Action<int> callback)
	{
		SendCommand("StartTournamentMatch", JsonUtility.ToJson(new TournamentMatchData { userId = userId, opponentId = opponentId }), callback);
	}

	public void SaveMatchResult(int winnerId, string description, Action<int> callback)
	{
		SendCommand("SaveMatchResult", JsonUtility.ToJson(new MatchResultData { winnerId = winnerId, description = description }), callback);
	}

	void SendCommand(string commandName, string jsonString, Action<int> callback)
	{
		SentCommand command = new SentCommand(string.Empty, serverUrl + "/" + commandName, jsonString, (WWWResult result) =>
		{
			callback(result.error.hasError ? result.error.id : 0);
		});

		sentCommands.Add(command);
		StartCoroutine(Send(command));
	}

	IEnumerator Send(SentCommand command)
	{
		WWW www = new WWW(command.url, Encoding.UTF8.GetBytes(command.jsonString));
		yield return www;

		// WWWError shows the no-connection dialogue for a network failure.
		WWWResult result = new WWWResult(www);
		if (result.error.isNetworkError)
		{
			command.MarkFailed();
			yield break;
		}

		sentCommands.Remove(command);
		command.result(result);
	}

	public void ShowNoConnectionDialogue(bool state)
	{
		blockingCanvas.ActivateBlocker(state);
		blockingCanvas.ActivateDialogue(state);
	}

	public void RetryFailedCommands()
	{
		foreach (SentCommand command in sentCommands)
		{
			if (command.isFailed)
			{
				StartCoroutine(Send(command));
			}
		}
	}

	public void RefreshFailedCommands()
	{
		sentCommands.RemoveAll(command => command.isFailed);
	}
}

/*
 * Exercises NetworkCommunicator against the GameServer that GameTest started. Command callbacks
 * receive 0 on success or the server's error ID. While the server is stopped, a failed command
 * raises the NetworkBlockingCanvas dialogue: retrying sends it again, and cancelling drops it.
 * SentCommand keeps only the newest token in its URL.
 */
using Xunit;

public class ServerTests : GameTest
{
	static NetworkBlockingCanvas BlockingCanvas
	{
		get { return UnityEngine.Host.Find<NetworkBlockingCanvas>(); }
	}

	[Fact]
	public void CommandsAnswerZeroOrTheServersErrorId()
	{
		int saved = -1, refused = -1;
		NetworkCommunicator.Instance.SaveMatchResult(1, "It was pure win.", errorId => saved = errorId);
		// Player ID 1 saves with result 0, while ID 0 is refused with error 2. In neither case
		// does a blocking dialogue appear.
		NetworkCommunicator.Instance.SaveMatchResult(0, "It was pure win.", errorId => refused = errorId);
		Assert.True(Scenes.RunUntil(() => saved >= 0 && refused >= 0));
		Assert.Equal(0, saved);
		Assert.Equal(2, refused);
		Assert.False(BlockingCanvas.dialogueIsShown);
	}

	[Fact]
	public void AFailedCommandWaitsBehindTheDialogueUntilRetriedOrCancelled()
	{
		int started = 0, saved = 0;
		GameServer.Stop();
		try
		{
			NetworkCommunicator.Instance.StartTournamentMatch(1, 2, errorId => started++);
			Assert.True(Scenes.RunUntil(() => BlockingCanvas.dialogueIsShown));
			GameServer.Start(ServerPort);
			BlockingCanvas.RetryPressed();
			Assert.False(BlockingCanvas.dialogueIsShown);
			Assert.True(Scenes.RunUntil(() => started > 0));
			// The server is stopped again so the next command fails too.
			GameServer.Stop();

			NetworkCommunicator.Instance.SaveMatchResult(1, "It was pure win.", errorId => saved++);
			Assert.True(Scenes.RunUntil(() => BlockingCanvas.dialogueIsShown));
			BlockingCanvas.CancelPressed();
			Assert.False(BlockingCanvas.dialogueIsShown);
		}
		finally
		{
			// The server is restarted even when an assertion fails, so later tests still find it
			// running.
			GameServer.Start(ServerPort);
		}
		NetworkCommunicator.Instance.RetryFailedCommands();
		Scenes.Run(0.5f);
		Assert.Equal(1, started);
		// Retrying after the restart sends nothing again: the retried start ran exactly once, and
		// the cancelled save never calls back.
		Assert.Equal(0, saved);
	}

	[Fact]
	public void EachNewTokenReplacesTheLastOne()
	{
		var command = new SentCommand("t1", "Profile?token=t1", result => { });
		command.UpdateToken("t2");
		command.UpdateToken("t3");
		// Each update replaces the previous token in the URL rather than appending a new one.
		Assert.Equal("Profile?token=t3", command.url);
	}
}

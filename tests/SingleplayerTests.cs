/*
 * Plays single-player levels from the level select through to the result. Shots are made by
 * holding the hit button, and a ball's rest is awaited. Holes, out-of-bounds and terrain contacts
 * are simulated by sending trigger messages. The tests check stars, level unlocking, how
 * LevelsString changes, how a ball is reset, camera drag aiming and the behaviour of the power
 * bar.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SingleplayerTests : GameTest
{
	[Fact]
	public void NewPlayerHolesLevelOneInTwoShotsAndOpensLevelTwo()
	{
		Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
		LevelTypesWindow.Instance.ShowLevels(LevelTypesWindow.LevelsOption.singlePlayer);
		var buttons = Host.FindAll<SingleplayerLevelButton>();
		Assert.True(Interactable(buttons[0]));
		// On the fresh "4444444444" string only the first level is open.
		Assert.False(Interactable(buttons[1]));

		buttons[0].ButtonPressed();
		Assert.Equal(SceneInfo.BoostersSceneIndex, Application.loadedLevel);
		ChooseBoosterCanvas.Instance.PlayButtonPressed();
		Assert.Equal(SceneInfo.GameSingleplayerSceneIndex, Application.loadedLevel);
		Host.Frame();

		BallBehaviour ball = BallsManager.MyBall;
		Shoot(0.5f);
		RestOf(ball);
		// The first 0.5 s shot stops beyond z = 1 without reaching the hole.
		Assert.True(ball.cachedTransform.position.z > 1f);
		Shoot(0.5f);
		// The ball is left to roll for 0.2 s before the hole trigger is sent.
		Scenes.Run(0.2f);
		Trigger<HoleController>(ball);
		RestOf(ball);

		Assert.Equal(2, MatchManager.Instance.MyPlayer.playerShots);
		Assert.False(MatchManager.MatchIsPlayed);
		Assert.True(Host.Find<AudioSource>().isPlaying);
		// Holing in two shots earns 3 stars, ends the match, starts a sound and unlocks level 2.
		Assert.Equal("It was pure win. Stars: 3", Scenes.TextOf(InGameCanvas.Instance, "resultText"));
		Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
		LevelTypesWindow.Instance.ShowLevels(LevelTypesWindow.LevelsOption.singlePlayer);
		Assert.True(Interactable(Host.FindAll<SingleplayerLevelButton>()[1]));
	}

	[Fact]
	public void LevelSelectReadsStarsAndLocksAfterTheFirstLevelNotPassed()
	{
		SingleplayerLevelsInfo.LevelsString = "0414444444";
		Application.LoadLevel(SceneInfo.MainMenuSceneIndex);
		LevelTypesWindow.Instance.ShowLevels(LevelTypesWindow.LevelsOption.singlePlayer);

		var buttons = Host.FindAll<SingleplayerLevelButton>();
		// Reading "0414444444": level 1 (0) is passed with no stars, level 2 (4) is unpassed but
		// open, and level 3 (1) is locked behind it while still showing one star.
		Assert.Equal(new[] { true, true, false }, buttons.Select(Interactable));
		Assert.Equal(new[] { 0, 0, 1 }, buttons.Select(b => Host.Get<GameObject[]>(b, "stars").Count(star => star.activeSelf)));
		Assert.Equal("3", Scenes.TextOf(buttons[2], "levelNumberText"));
	}

	[Fact]
	public void OnlyABetterResultReplacesTheStarsAndALossKeepsTheLevelNotPassed()
	{
		SingleplayerLevelsInfo.LevelsString = "2444444444";
		StartLevel();
		BallBehaviour ball = BallsManager.MyBall;
		for (int shot = 0; shot < 3; shot++)
		{
			Shoot(0.02f);
			RestOf(ball);
		}
		Shoot(0.02f);
		Trigger<HoleController>(ball);
		RestOf(ball);
		// Four shots earn 1 star, which does not beat the stored 2, so the string is unchanged.
		Assert.Equal("It was pure win. Stars: 1", Scenes.TextOf(InGameCanvas.Instance, "resultText"));
		Assert.Equal("2444444444", SingleplayerLevelsInfo.LevelsString);

		SingleplayerLevelsInfo.LevelsString = "4444444444";
		StartLevel();
		for (int shot = 0; shot < 4; shot++)
		{
			Shoot(0.02f);
			// The ball is fetched again after StartLevel because the newly loaded scene has its
			// own ball.
			RestOf(ball = BallsManager.MyBall);
		}
		Shoot(0.02f);
		Trigger<HoleController>(ball);
		RestOf(ball);
		Assert.Equal("It was pure loss. Stars: 0", Scenes.TextOf(InGameCanvas.Instance, "resultText"));
		// Five shots give a loss with 0 stars, and the level stays marked 4, not passed.
		Assert.Equal("4444444444", SingleplayerLevelsInfo.LevelsString);
	}

	[Fact]
	public void BallOutOfBoundsGoesBackToWhereItsShotBegan()
	{
		StartLevel();
		BallBehaviour ball = BallsManager.MyBall;
		Shoot(0.5f);
		RestOf(ball);
		// The rest point of the first shot is where every later shot begins.
		Vector3 start = ball.cachedTransform.position;

		Shoot(0.5f);
		Scenes.Run(0.3f);
		Assert.NotEqual(start, ball.cachedTransform.position);
		Trigger<GameOverTrigger>(ball);
		RestOf(ball);
		Assert.Equal(start, ball.cachedTransform.position);

		Shoot(0.5f);
		Scenes.Run(0.3f);
		Trigger<TerrainTrigger>(ball);
		RestOf(ball);
		Assert.Equal(start, ball.cachedTransform.position);
		// Both the out-of-bounds and the terrain trigger put the ball back at the start, yet each
		// still counts as a shot, making three in all. The match goes on.
		Assert.Equal(3, MatchManager.Instance.MyPlayer.playerShots);
		Assert.True(MatchManager.MatchIsPlayed);
	}

	[Fact]
	public void DragTurnsTheCameraAndTheShotFollowsIt()
	{
		StartLevel();
		Input.mousePosition = new Vector3(500, 300, 0);
		Input.leftButtonHeld = true;
		Host.Frame();
		Input.mousePosition = new Vector3(800, 300, 0);
		Scenes.Run(1f);
		Input.leftButtonHeld = false;
		Host.Frame();
		// Dragging 300 px to the right over one second turns the camera to about 90 degrees.
		Assert.InRange(CameraManager.Instance.yAngle, 85f, 95f);

		BallBehaviour ball = BallsManager.MyBall;
		Shoot(0.5f);
		RestOf(ball);
		Assert.True(ball.cachedTransform.position.x > 1f);
		// The following shot travels along +x with almost no z, and the visible aim line is 3
		// units long.
		Assert.InRange(ball.cachedTransform.position.z, -0.5f, 0.5f);
		LineRenderer aimLine = Host.FindAll<LineRenderer>().First(line => line.gameObject.activeInHierarchy);
		Assert.Equal(3f, (aimLine.positions[1] - aimLine.positions[0]).magnitude, 3);
	}

	[Fact]
	public void PowerRisesAndFallsWhileHeldSlowerWithTheSlowBarAndNotWhileTheBallRolls()
	{
		StartLevel();
		RectTransform bar = Host.Get<RectTransform>(Host.Find<BarValue>(), "barTransform");
		HitButton hitButton = Host.Find<HitButton>();
		hitButton.HitButtonPressed();
		Scenes.Run(1.5f);
		// After 1.5 s held, the bar is back near half, having risen and fallen. Releasing there
		// launches the ball at about 5.
		Assert.InRange(bar.anchorMax.x, 0.45f, 0.55f);
		hitButton.HitButtonReleased();
		Assert.InRange(BallsManager.MyBall.cachedRigidbody.velocity.magnitude, 4.5f, 5.5f);

		hitButton.HitButtonPressed();
		Scenes.Run(0.5f);
		// While the ball is still rolling, holding the button leaves the bar at 0.
		Assert.Equal(0f, bar.anchorMax.x);

		RestOf(BallsManager.MyBall);
		UserInfo.CurrentPowerBarIsSlow = true;
		hitButton.HitButtonPressed();
		Scenes.Run(0.5f);
		// With the slow bar, 0.5 s held reaches only between 0.2 and 0.3.
		Assert.InRange(bar.anchorMax.x, 0.2f, 0.3f);
	}
}

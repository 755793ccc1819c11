/*
 * Tests the booster flow in two places: the choice scene, where the player's token count decides
 * whether the choice buttons work, and a level, where the stop, speed-up and chip boosters act on
 * the player's ball. Host.Frame drives frames, and Host.Get reads private fields such as a
 * button's canvas group or outline image.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoosterTests : GameTest
{
	static InGameBoosterButton Button(BoostersInfo.BoosterType type)
	{
		return Host.FindAll<InGameBoosterButton>().First(b => b.boosterType == type);
	}

	[Fact]
	public void BoosterChoiceNeedsTokensAndMarksTheChosenOne()
	{
		UserInfo.PlayerData.boosterTokens = 0;
		Application.LoadLevel(SceneInfo.BoostersSceneIndex);
		Assert.All(Host.FindAll<ChooseBoosterButton>(), b => Assert.False(Interactable(b)));

		// With a count of -1, unlike 0 above, every choice button is interactable.
		UserInfo.PlayerData.boosterTokens = -1;
		BoostersInfo.LastSceneIndex = SceneInfo.GameSingleplayerSceneIndex;
		Application.LoadLevel(SceneInfo.BoostersSceneIndex);
		var buttons = Host.FindAll<ChooseBoosterButton>();
		Assert.All(buttons, b => Assert.True(Interactable(b)));
		buttons[0].ChooseBoosterPressed();
		Assert.Equal(buttons[0].boosterType, BoostersInfo.LastSelectedBooster);
		// Only the chosen first button's outline stays fully opaque, and the other two drop to
		// alpha 0.15, so the scene is expected to hold exactly three choice buttons.
		Assert.Equal(new[] { 1f, 0.15f, 0.15f }, buttons.Select(b => Host.Get<Image>(b, "backgroundOutline").color.a));
		ChooseBoosterCanvas.Instance.PlayButtonPressed();
		Assert.Equal(SceneInfo.GameSingleplayerSceneIndex, Application.loadedLevel);
	}

	[Fact]
	public void StopBallStopsTheRollingBallOnceAndSpendsAToken()
	{
		StartLevel(BoostersInfo.BoosterType.stopBall);
		InGameBoosterButton stop = Button(BoostersInfo.BoosterType.stopBall);
		// The chip button belongs to a booster that was not chosen, so it stays hidden in this
		// level.
		Assert.False(Button(BoostersInfo.BoosterType.chipBall).gameObject.activeSelf);
		Host.Frame();
		// Before any shot, the stop button's canvas group is not interactable.
		Assert.False(Host.Get<CanvasGroup>(stop, "canvasGroup").interactable);
		stop.TriggerBooster();
		Assert.Equal(2, UserInfo.PlayerData.boosterTokens);

		BallBehaviour ball = BallsManager.MyBall;
		Shoot(0.5f);
		Host.Frame();
		// Once the ball is rolling the button becomes interactable, and the next trigger zeroes
		// the ball's velocity at once.
		Assert.True(Host.Get<CanvasGroup>(stop, "canvasGroup").interactable);
		stop.TriggerBooster();
		Assert.Equal(Vector3.zero, ball.cachedRigidbody.velocity);
		Host.Frame();
		// After one frame the shot has ended, the button is hidden, one more token is gone and the
		// booster is marked as used.
		Assert.False(ball.isShooted);
		Assert.False(stop.gameObject.activeSelf);
		Assert.Equal(1, UserInfo.PlayerData.boosterTokens);
		Assert.Equal(BoostersInfo.BoosterType.used, BoostersInfo.LastSelectedBooster);
	}

	[Fact]
	public void SpeedUpDoublesTheSpeedAndUnlimitedTokensStayUnlimited()
	{
		UserInfo.PlayerData.boosterTokens = -1;
		StartLevel(BoostersInfo.BoosterType.speedBoost);
		Shoot(0.5f);
		float speed = BallsManager.MyBall.cachedRigidbody.velocity.magnitude;
		Button(BoostersInfo.BoosterType.speedBoost).TriggerBooster();
		// The speeds are compared to three decimal places, because magnitudes computed from
		// doubled float components need not match exactly.
		Assert.Equal(2 * speed, BallsManager.MyBall.cachedRigidbody.velocity.magnitude, 3);
		Assert.Equal(-1, UserInfo.PlayerData.boosterTokens);
	}

	[Fact]
	public void ChipMakesOnlyTheNextShotLeaveTheGround()
	{
		StartLevel(BoostersInfo.BoosterType.chipBall);
		InGameBoosterButton chip = Button(BoostersInfo.BoosterType.chipBall);
		chip.TriggerBooster();
		BallBehaviour ball = BallsManager.MyBall;
		Shoot(0.5f);
		Host.Frame();
		// Within one frame the chipped shot has lifted the ball above the ground.
		Assert.True(ball.cachedTransform.position.y > 0f);
		Assert.False(chip.gameObject.activeSelf);
		Assert.Equal(1, UserInfo.PlayerData.boosterTokens);

		RestOf(ball);
		float height = ball.cachedTransform.position.y;
		Shoot(0.5f);
		Host.Frame();
		// A second shot without the booster leaves the height unchanged, which shows the chip
		// applied to one shot only.
		Assert.Equal(height, ball.cachedTransform.position.y);
	}
}

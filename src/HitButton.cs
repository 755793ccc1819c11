using UnityEngine;

/// <summary>
/// Held, the power rises and falls between 0 and 1 on the power bar; released, my ball is shot
/// along the camera's look direction with that power.
/// </summary>
public class HitButton : MonoBehaviour
{
	[SerializeField] BarValue powerBar;
	/// <summary>
	/// Power change per second, and with the slow bar accessory.
	/// </summary>
	[SerializeField] float powerSpeed;
	[SerializeField] float slowPowerSpeed;

	bool isCharging;
	bool chipIsActive;
	float power;
	float powerDirection;

	bool canShoot
	{
		get
		{
			return GameInputController.IsEnabled && MatchManager.ItIsMyTurn && MatchManager.MatchIsPlayed && !BallsManager.MyBall.isShooted;
		}
	}

	public void SetChipActive(bool state)
	{
		chipIsActive = state;
	}

	public void HitButtonPressed()
	{
		if (!canShoot)
			return;

		isCharging = true;
		power = 0;
		powerDirection = 1;
		powerBar.SetValue(power);
	}

	void Update()
	{
		if (!isCharging)
			return;

		power += powerDirection * (UserInfo.CurrentPowerBarIsSlow ? slowPowerSpeed : powerSpeed) * Time.deltaTime;

		if (power >= 1)
		{
			power = 1;
			powerDirection = -1;
		}
		else if (power <= 0)
		{
			power = 0;
			powerDirection = 1;
		}

		powerBar.SetValue(power);
	}

	public void HitButtonReleased()
	{
		if (!isCharging)
			return;

		isCharging = false;
		BallsManager.MyBall.Shoot(CameraManager.Instance.lookDirection, power, chipIsActive);
		// A chip lasts one shot.
		chipIsActive = false;
		powerBar.SetValue(0);
	}
}

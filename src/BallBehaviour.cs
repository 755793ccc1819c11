using UnityEngine;

/// <summary>
/// A golf ball: a shot pushes it along the given direction, and MatchManager hears when it is shot
/// and when it comes to rest.
/// </summary>
public class BallBehaviour : MonoBehaviour
{
	/// <summary>
	/// Ball skins, numbered as the shop's golf.gm.ball accessories.
	/// </summary>
	public enum BallType { standard, ball1, ball2, ball3 }

	/// <summary>
	/// Aim pointers, numbered as the shop's golf.gm.laser accessories.
	/// </summary>
	public enum AimPointerType { standard, laser1, laser2 }

	public AimPointerType aimPointerType;

	[HideInInspector] public Transform cachedTransform;
	[HideInInspector] public Rigidbody cachedRigidbody;
	[HideInInspector] public Collider cachedCollider;
	[HideInInspector] public bool isShooted;

	[SerializeField] BallArrow ballArrow;
	[SerializeField] float maxShotForce;
	[SerializeField] float chipForce;
	[SerializeField] float speedUpMultiplier;
	[SerializeField] float restVelocity;

	Vector3 shotPosition;

	void Awake()
	{
		cachedTransform = transform;
		cachedRigidbody = GetComponent<Rigidbody>();
		cachedCollider = GetComponent<Collider>();
	}

	void Update()
	{
		// The shot ends once the ball has slowed down to rest or was stopped.
		if (isShooted && cachedRigidbody.velocity.magnitude < restVelocity)
		{
			isShooted = false;
			cachedRigidbody.velocity = Vector3.zero;
			MatchManager.Instance.BallStopped(this);
		}
	}

	public void ShowArrow(bool state)
	{
		ballArrow.ShowArrow(state);
	}

	/// <summary>
	/// Power is 0..1 of the full shot; a chip shot also lifts the ball off the ground.
	/// </summary>
	public void Shoot(Vector3 direction, float power, bool chip)
	{
		shotPosition = cachedTransform.position;
		isShooted = true;
		cachedRigidbody.isKinematic = false;

		Vector3 force = direction.normalized * power * maxShotForce;
		if (chip)
		{
			force += Vector3.up * power * chipForce;
		}
		cachedRigidbody.AddForce(force, ForceMode.Impulse);

		MatchManager.Instance.BallWasShot(this, direction, power, chip);
	}

	/// <summary>
	/// Back to where the shot began; at rest there, the shot ends.
	/// </summary>
	public void BallFellOut()
	{
		cachedRigidbody.velocity = Vector3.zero;
		cachedTransform.position = shotPosition;
	}

	public void BallFellInHole()
	{
		cachedRigidbody.velocity = Vector3.zero;
		cachedRigidbody.isKinematic = true;
	}

	/// <summary>
	/// Boosters act on a rolling ball only.
	/// </summary>
	public void ActivateStopBallBooster()
	{
		if (!isShooted)
			return;

		cachedRigidbody.velocity = Vector3.zero;
		MatchManager.Instance.BoosterWasUsed(this, BoostersInfo.BoosterType.stopBall);
	}

	public void ActivateSpeedUpBooster()
	{
		if (!isShooted)
			return;

		cachedRigidbody.velocity *= speedUpMultiplier;
		MatchManager.Instance.BoosterWasUsed(this, BoostersInfo.BoosterType.speedBoost);
	}
}

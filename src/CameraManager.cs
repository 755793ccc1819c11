using UnityEngine;

/// <summary>
/// Turns around the y axis by the rotation input; shots go along lookDirection.
/// </summary>
public class CameraManager : MonoBehaviour
{
	public static CameraManager Instance;

	/// <summary>
	/// Degrees a second at full rotation input.
	/// </summary>
	[SerializeField] float rotationSpeed;

	[HideInInspector] public float yAngle;

	public Vector3 lookDirection
	{
		get
		{
			return new Vector3(Mathf.Sin(yAngle * Mathf.Deg2Rad), 0f, Mathf.Cos(yAngle * Mathf.Deg2Rad));
		}
	}

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		yAngle += CameraRotationInput.RotationValue * rotationSpeed * Time.deltaTime;
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, yAngle, 0f);
	}
}

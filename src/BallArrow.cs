/*
 * Places an aim arrow each frame after movement, lifted above the ball and offset along the
 * camera's look direction, and turns the arrow to the camera's yaw. It also switches on the arrow
 * style that matches the ball's aim pointer type.
 */
using UnityEngine;

public class BallArrow : MonoBehaviour {

	[SerializeField]
	Vector3 defaultPosition;
	[SerializeField]
	GameObject[] arrowTypesObjects;

	[SerializeField]
	BallBehaviour ball;

	Transform myTransform;

	bool shouldShow;

	void Awake () {
		myTransform = GetComponent<Transform>();
	}

	void LateUpdate()
	{
		RotateByCamera();
	}

	public void ShowArrow(bool shouldShow)
	{		
		if(ball == null)
			return;

		// The enum value indexes arrowTypesObjects, so the array order must follow the
		// AimPointerType order.
		arrowTypesObjects[(int)ball.aimPointerType].SetActive(shouldShow);
		gameObject.SetActive(shouldShow);
	}

	void RotateByCamera()
	{
		if(ball == null)
			return;
		
		Vector3 objectPos = new Vector3(0f, defaultPosition.y, 0f);
		myTransform.position = objectPos;
		myTransform.eulerAngles = new Vector3(270f, CameraManager.Instance.yAngle, 0f);

		objectPos += ball.cachedTransform.position + CameraManager.Instance.lookDirection * defaultPosition.z * -1f;

		myTransform.position = objectPos;
	}
}

/*
 * Each frame, draws a two-point line forward from this object for up to lineLength, stopping at
 * the first physics hit, and moves the lineEnd marker to that end point.
 */
using UnityEngine;

public class LineProjection : MonoBehaviour {

	[SerializeField]
	LineRenderer lineRenderer;

	[SerializeField]
	float lineLength;

	[SerializeField]
	Transform lineEnd;

	Vector3 endPoint;

	Transform myTransform;

	void Awake()
	{
		myTransform = transform;
	}

	void LateUpdate()
	{
		endPoint = myTransform.position + myTransform.forward * lineLength;

		RaycastHit hit;
		Ray ray = new Ray(myTransform.position, myTransform.forward);
		if (Physics.Raycast(ray, out hit, lineLength))
		{
			endPoint = hit.point;
		}

		ApplyPositions(transform.position, endPoint);
	}

	void ApplyPositions(Vector3 p1, Vector3 p2)
	{
		lineRenderer.SetPosition(0, p1);
		lineRenderer.SetPosition(1, p2);

		lineEnd.position = p2;
	}
}

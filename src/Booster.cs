/*
 * Accelerates colliders staying in the trigger along its forward axis, ignoring mass.
 */
using UnityEngine;

public class Booster : MonoBehaviour
{
	public float boosterPower;

	void OnTriggerStay(Collider col)
	{
		col.GetComponent<Rigidbody>().AddForce(transform.forward.normalized*boosterPower, ForceMode.Acceleration);
	}
}

using UnityEngine;

public class Booster : MonoBehaviour
{
	public float boosterPower;

	void OnTriggerStay(Collider col)
	{
        Vector3 tmp = transform.forward;

		// Runs every physics step while inside, so push scales with time spent in the trigger.
		col.GetComponent<Rigidbody>().AddForce(tmp.normalized*boosterPower, ForceMode.Acceleration);
	}
}

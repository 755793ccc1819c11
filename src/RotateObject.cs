/*
 * Spins this object by axisSpeed degrees per second, independent of frame rate.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public Vector3 axisSpeed;

    void Update()
    {
        transform.Rotate(axisSpeed * Time.deltaTime);
    }
}

/*
 * Gives colliders tagged ball or Drone an upward push on entering the trigger.
 */
using UnityEngine;

public class JumpBooster : MonoBehaviour
{
    public float JumpSpeed = 700;
    void OnTriggerEnter(Collider other)
    {
        if( other.tag  == "ball")
        {
            // Default force mode, so heavier bodies rise less.
            other.GetComponent<Rigidbody>().AddForce(Vector3.up * JumpSpeed);
        }else if( other.tag == "Drone")
        {
            other.GetComponent<Rigidbody>().AddForce(Vector3.up * JumpSpeed);
            
        }

    }
   
}

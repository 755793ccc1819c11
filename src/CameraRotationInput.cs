/*
 * Turns a horizontal mouse or single-finger drag into a signed rotation amount from -1 to 1. The
 * press position is stored, and while the button is held the amount grows with the square of the
 * horizontal offset from it. Releasing, or touching with more than one finger, resets the amount
 * to zero.
 */
using UnityEngine;

public class CameraRotationInput : GameInputController
{
    private Vector2 firstTouchPosition;
    private float maxSqrDistance;
    private static float rotationValue;

    public static float RotationValue
    {
        get
        {
            // Reads zero while input is globally disabled, even if a stale value remains.
            return GameInputController.IsEnabled ? rotationValue : 0;
        }
    }

    public void Awake()
    {
        rotationValue = 0;
        // Full strength is a drag of 30% of the screen width, kept squared: on a 1000 px screen
        // that is 300² = 90000, so a 150 px drag gives 0.25.
        maxSqrDistance = Screen.width * 0.3f;
        maxSqrDistance *= maxSqrDistance;
    }

    public override void ControllerUpdate()
    {
        if (Input.touchCount > 1)
        {
            rotationValue = 0;
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            rotationValue = 0;
            firstTouchPosition = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            Vector2 secondTouchPosition = Input.mousePosition;

            float distance = Mathf.Abs((firstTouchPosition.x - secondTouchPosition.x));
            distance *= distance;
            rotationValue = distance / maxSqrDistance;

            if (rotationValue > 1)
            {
                rotationValue = 1;
            }

            if (secondTouchPosition.x < firstTouchPosition.x)
            {
                rotationValue *= -1;
            }
        }
        else
        {
            rotationValue = 0;
        }
    }
}

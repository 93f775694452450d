/*
 * Spins this object around the world Y axis while the first touch drags sideways across the
 * screen.
 */
using UnityEngine;

public class RotateCamera_Mobile : MonoBehaviour {

    private Touch touch;
    public float speed = 5.0f; // Control rotation speed from the inspector
    void Update () {
        if (Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);
            if(touch.phase == TouchPhase.Moved)
            {
                // Rotation is in degrees, so a 10-pixel horizontal drag in one frame at speed 5
                // turns it 50 degrees.
                transform.Rotate(0f, touch.deltaPosition.x * speed, 0f, Space.World);
            }
        }
	}
}

/*
 * Spins the object about the world Z axis at RotateSpeed degrees per second; clockwise uses the
 * negated speed.
 */
using UnityEngine;

public class RNRObjectRotater : MonoBehaviour
{
    public float RotateSpeed = 50.0f;

    public bool IsClockwise;

    private void FixedUpdate()
    {
        if (IsClockwise)
        {
            // Inside FixedUpdate, Time.deltaTime gives the fixed step, so a speed of 50 with a
            // 0.02 s step turns the object 1 degree per call.
            transform.Rotate(new Vector3(0.0f, 0.0f, -RotateSpeed) * Time.deltaTime, Space.World);
        }
        else
        {
            transform.Rotate(new Vector3(0.0f, 0.0f, RotateSpeed) * Time.deltaTime, Space.World);
        }
    }
}

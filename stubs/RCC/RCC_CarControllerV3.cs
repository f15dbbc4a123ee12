// Stand-in for the car controller asset's RCC_CarControllerV3: holds the values the game sets; no car
// physics. The engine toggles, and rest_position sets the car upright where it stands, at speed 0.
using System;
using System.Collections;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool engineRunning;
    public float speed;
    public int currentGear;
    public float brake;
    public float handbrakeInput;
    public bool ESP;
    public float min_SteerAngle;
    public float max_SteerAngle;

    public void KillOrStartEngine()
    {
        engineRunning = !engineRunning;
    }

    IEnumerator rest_position()
    {
        Quaternion q = transform.rotation;
        float heading = (float)(Math.Atan2(2 * (q.w * q.y + q.x * q.z), 1 - 2 * (q.x * q.x + q.y * q.y)) * 180 / Math.PI);
        transform.rotation = Quaternion.Euler(0f, heading, 0f);
        speed = 0;
        yield return null;
    }
}

/*
 * Four public handlers, one for each detected cheat kind, and each one only writes a message to
 * the Unity log.
 */
using UnityEngine;

public class CheatDetectors : MonoBehaviour
{
    void Start ()
    {
    }

    public void OnSpeedHackDetected()
    {
        Debug.Log ("Speed hack Detected!");
    }

    public void OnInjectionDetected()
    {
        Debug.Log ("Injection Detected!");
    }

    public void OnObscuredTypeCheatingDetected()
    {
        Debug.Log ("Obscured Vars Cheating Detected!");
    }

    public void OnWallHackDetected()
    {
        Debug.Log ("Wall hack Detected!");
    }
}

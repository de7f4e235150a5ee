using UnityEngine;

/// <summary>
/// Spins its object around Z while enabled (the connecting mark of the social button). Unscaled
/// time keeps it turning while the game is paused.
/// </summary>
public class ZGZRotate : MonoBehaviour
{
    public float _speed = -360f;

    void Update()
    {
        transform.Rotate(0f, 0f, _speed * Time.unscaledDeltaTime);
    }
}

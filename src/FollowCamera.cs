/*
 * Eases this object toward a target on each physics step, with the target's offset added. The z
 * gap is removed before the direction is taken, so depth is not tracked.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    // 보간속도.
    public float interpVelocity;

    // 따라갈 최저지점.
    public float minDistance;

    public float followDistance;

    public GameObject target;
    public Vector3 offset;
    Vector3 targetPos;

    // Use this for initialization
    void Start()
    {
        targetPos = transform.position;
    }

    void FixedUpdate()
    {
        if (target)
        {
            Vector3 posNoZ = transform.position;
            posNoZ.z = target.transform.position.z;

            Vector3 targetDirection = target.transform.position - posNoZ;

            // Speed grows with distance. A target 2 units away gives 10 units per second, so the
            // camera slows as it closes in.
            interpVelocity = targetDirection.magnitude * 5f;

            targetPos = transform.position + (targetDirection.normalized * interpVelocity * Time.deltaTime);

            transform.position = Vector3.Lerp(transform.position, (targetPos + offset), 0.25f);
        }
    }
}

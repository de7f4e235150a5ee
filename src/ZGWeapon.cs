/*
 * Attaches as a component but has no behaviour of its own.
 */
using UnityEngine;

public class ZGWeapon : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}

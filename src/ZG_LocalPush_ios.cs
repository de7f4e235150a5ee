/*
 * Empty component; it declares nothing and does nothing.
 */
using UnityEngine;

public class ZG_LocalPush_ios : MonoBehaviour
{
}

/*
 * Declares only a private static instance field, and nothing in the class sets it.
 */
using UnityEngine;

public class GameCenter : MonoBehaviour
{
    static GameCenter instance = null;
}

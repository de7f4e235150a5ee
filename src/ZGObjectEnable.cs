/*
 * Registers its object with ZGObjectEnableManager and hides it one frame later, leaving it to the
 * manager's Change to show it again.
 */
using UnityEngine;
using System.Collections;

public class ZGObjectEnable : MonoBehaviour {

    IEnumerator Start()
    {
        ZGObjectEnableManager.Add(gameObject);
        yield return null;
        gameObject.SetActive(false);
    }
}

/*
 * Destroys its own GameObject deleteTime seconds after Start, one second by default.
 */
using UnityEngine;
using System.Collections;

public class ZGAutoDeleteEffect : MonoBehaviour {

    public float deleteTime = 1.0f;

	IEnumerator Start () {
        yield return new WaitForSeconds(deleteTime);
        Destroy(gameObject);
    }


}

/*
 * Toggles the animator's Change bool in an endless loop: true for a random 1 to 3 seconds, then
 * false for 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class ZGTownNPC_Blink : MonoBehaviour {

    public Animator _animator;

    void Start()
    {
        StartCoroutine(Blink());
    }

    IEnumerator Blink()
    {
        while (true)
        {
            _animator.SetBool("Change", true);

            yield return new WaitForSeconds(Random.Range(1f, 3f));
            _animator.SetBool("Change", false);
            yield return new WaitForSeconds(0.1f);
        }
    }
}

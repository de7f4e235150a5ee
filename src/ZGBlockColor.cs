/*
 * Each block sprite registers itself with ZGBlockColorManager on Start, so one shared switch can
 * fade all of them in or hide them. Play first cancels any fade that is running. On raises alpha
 * from its current value; off makes the sprite transparent at once.
 */
using UnityEngine;
using System.Collections;

public class ZGBlockColor : MonoBehaviour {

    private SpriteRenderer _renderer;
    void Start()
    {

        _renderer = GetComponent<SpriteRenderer>();
		ZGBlockColorManager.Add(this);
    }

    public void Play(bool isActive)
    {
        StopAllCoroutines();
        if (isActive)
        {
            StartCoroutine(ColorChange_ON());
        }
        else
        {
            if(_renderer==null)
            {
                Debug.Log(gameObject.name);
            }
            _renderer.color = new Color(1, 1, 1, 0);
        }
    }

    IEnumerator ColorChange_ON()
    {
        while (true)
        {
            if (_renderer.color.a < 1)
            {
                // Alpha rises by about three per second, so a fade from 0 takes roughly a third of
                // a second.
                _renderer.color = new Color(1, 1, 1, _renderer.color.a + Time.deltaTime * 3);
                yield return new WaitForSeconds(Time.deltaTime);
            }
            else
            {
                break;
            }
        }
    }

}

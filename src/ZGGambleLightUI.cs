/*
 * Moves a chain of light strips upward without end. Each strip links to the next through _tail.
 * When a strip rises past 1.5 viewport heights, it detaches, attaches after the last strip in the
 * chain and moves one sprite height below it, so the strips cycle as a loop.
 */
using UnityEngine;
using System.Collections;

public class ZGGambleLightUI : MonoBehaviour
{
    public float _spd = 1.0f;
    public Camera _camera;
    public ZGGambleLightUI   _tail;
    
    [HideInInspector]
    public Transform _thisTRS;
    public UISprite _sprite;
    
    int height =0;
    IEnumerator Start()
    {
        // Setup waits a frame, and Update and LateUpdate do nothing until _thisTRS is set here.
        yield return null;

        _thisTRS = transform;
        height = _sprite.height;

        ResetPostion();
    }

    void Update()
    {       
        if (_thisTRS != null)
        {
            _thisTRS.Translate(Vector3.up * _spd * Time.deltaTime);
        }
    }

    void LateUpdate()
    {
        if (_thisTRS != null)
        {
            if (_camera.WorldToViewportPoint(_thisTRS.position).y > 1.5f)
            {
                ResetPostion();
            }
        }
    }

    void ResetPostion()
    {
        // The strip at the end of the chain has no _tail and is not moved; it gets a _tail only
        // after another strip attaches behind it.
        if (_tail != null)
        {
            ZGGambleLightUI last = GetLastTail(_tail);
            if (last != null && last._thisTRS != null)
            {
                last._tail = this;
                _tail = null;

                Vector3 pos = last._thisTRS.localPosition;
                pos.y -= height;

                _thisTRS.localPosition = pos;
            }
        }
    }

    ZGGambleLightUI GetLastTail(ZGGambleLightUI tail)
    {
        if (tail._tail != null)
        {
            return GetLastTail(tail._tail);
        }

        return tail;
    }
}

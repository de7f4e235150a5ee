/*
 * Places a guide arrow over a tip target and then over a warp target. Progress is saved in
 * PlayerPrefs: 0 points at the tip, 1 at the warp, and 2 means the guide is finished, so the arrow
 * destroys itself on Awake. SetTip and SetWarp store targets through a static instance and choose
 * the one that matches the saved progress. Next moves the guide a step forward and saves the new
 * progress. LateUpdate follows the current target each frame with a vertical offset for that
 * target.
 */
using UnityEngine;

public class ZGAutoArrowScript : MonoBehaviour
{
    /// <summary>
    /// Set only while progress is below 2; all static setters do nothing while it is null.
    /// </summary>
    private static ZGAutoArrowScript _instance = null;

    private Transform _thisTRS;

    private Transform _target;

    private Transform _TipTRS;
    private Transform _warpTRS;

    public float _tipOffsetY = 0.4f;
    public float _warfOffsetY = 0.4f;

    private int _progress;

    void Awake()
    {
        _progress = PlayerPrefs.GetInt("ZGAutoArrowScript", 0);

        if (_progress < 2)
        {
            _instance = this;
            _thisTRS = transform;
        }
        else
        {
            Destroy(gameObject);
        }

    }

    public static void SetTip(Transform target)
    {
        if (_instance != null)
        {
            _instance._TipTRS = target;

            // Only the step the saved progress names becomes the live target, so restarting at
            // progress 1 skips the tip.
            if (_instance._progress == 0)
            {
                _instance._target = target;
            }

        }
    }

    public static void SetWarp(Transform target)
    {
        if (_instance != null)
        {
            _instance._warpTRS = target;

            if (_instance._progress == 1)
            {
                _instance._target = target;
            }

        }
    }

    public static void Next(Transform target)
    {
        if (_instance != null)
        {
            if (_instance._target == _instance._TipTRS == target)
            {
                _instance._target = _instance._warpTRS;
                PlayerPrefs.SetInt("ZGAutoArrowScript", 1);
            }
            else if (_instance._target == _instance._warpTRS == target)
            {
                PlayerPrefs.SetInt("ZGAutoArrowScript", 2);
                Destroy(_instance.gameObject);
            }
        }



    }

    void LateUpdate()
    {
        if (_target!=null)
        {
            Vector3 pos = _target.position;
            // The warp target uses its own offset; any other target uses the tip offset.
            pos.y += _instance._target == _instance._warpTRS ? _warfOffsetY : _tipOffsetY;
            // z is forced to -0.1 whatever the target's depth.
            pos.z = -0.1f;
            _thisTRS.position = pos;
        }
    }
    
}

/*
 * Runs a pool of clouds taken from this object's children. Start places two to four clouds at
 * random points in the lower-left quarter of the view. A coroutine then adds two to four more
 * above the top edge every two to nine seconds while _isPlay is set. Each cloud gets a random
 * sprite from the normal or dark set and a random direction and speed from the inspector arrays.
 * Only inactive children are reused, so clouds past the pool size are dropped. Stop, Play and
 * Play_Dark turn spawning on or off and restart or restyle the clouds that were moving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZGCloudManager : MonoBehaviour {

   public static ZGCloudManager _instatnce = null;
    public Sprite[] _sprites;
    public Sprite[] _darkSprites;

    private List<ZGCloud> _childlist = new List<ZGCloud>();
    private Transform _thisTRS;
    private bool _isDark = false;

    /// <summary>
    /// Starts false, so the repeating spawner adds nothing until Play is called.
    /// </summary>
    private bool _isPlay = false;

    public float[] _moveSpd;
    public Vector3[] _directions;

    /// <summary>
    /// Viewport range for later spawns: x from 0 to 0.5 and y from 1 to 1.2, which is above the
    /// top of the screen.
    /// </summary>
    private Vector3 _min = new Vector3(0f,1f);
    private Vector3 _max = new Vector3(0.5f,1.2f);

    public void Awake()
    {
        _instatnce = this;
        _thisTRS= transform;
        _childlist.Clear();
        for (int i = 0; i < _thisTRS.childCount; i++)
        {
            _childlist.Add(_thisTRS.GetChild(i).GetComponent<ZGCloud>());
        }
    }

	void Start () {
        Vector3 min = Vector3.zero;
        Vector3 max = new Vector3(0.5f,0.5f);
        // Random.Range with ints leaves out the upper bound, so this gives 2 to 4 clouds.
        int cloudCnt = Random.Range(2, 5);
        CludMake(cloudCnt, min, max);

        StartCoroutine(CloudMakeCoroutine());
	}

    /// <summary>
    /// The bounds are Vector2, so the z of _min and _max is dropped.
    /// </summary>
    void CludMake(int count,Vector2 min,Vector2 max)
    {
        for (int i = 0; i < count; i++)
        {
            ZGCloud data = GetCloud();
            if (data != null)
            {
                Sprite sp = _isDark ? _darkSprites[Random.Range(0, _darkSprites.Length)] : _sprites[Random.Range(0, _sprites.Length)];
                Vector3 dir = _directions[Random.Range(0, _directions.Length)];
                float spd = _moveSpd[Random.Range(0, _moveSpd.Length)];

                Vector3 viewPos = new Vector3(Random.Range(min.x,max.x),
                    Random.Range(min.y,max.y),
                    0);

                Vector3 pos = Camera.main.ViewportToWorldPoint(viewPos);
                // z is reset after the conversion so the cloud sits at world z 0 and not at the
                // depth the viewport point mapped to.
                pos.z = 0;

                data.SetCloud(sp, dir, spd, pos);
            }
        }
    }

    IEnumerator CloudMakeCoroutine()
    {
        while (true)
        {
            if (_isPlay)
            {
                int cloudCnt = Random.Range(2, 5);
                CludMake(cloudCnt, _min, _max);
            }
            // Integer bounds give a wait of 2 to 9 whole seconds; the loop keeps waiting even
            // while spawning is off.
            yield return new WaitForSeconds(Random.Range(2, 10));
        }

    }

    /// <summary>
    /// Returns the first inactive child, or null when every cloud is in use.
    /// </summary>
    ZGCloud GetCloud()
    {
        for (int i = 0; i < _childlist.Count; i++)
        {
            if (!_childlist[i].gameObject.activeSelf)
            {
                return _childlist[i];
            }
        }
        return null;
    }

	/// <summary>
	/// Hides clouds through alpha only; they stay active and keep moving.
	/// </summary>
	public void AllClose()
    {
        for (int i = 0; i < _childlist.Count; i++)
        {
            _childlist[i]._spriteRender.color = new Color(1,1,1,0);
        }
    }

    public void AllOpen()
    {
        for (int i = 0; i < _childlist.Count; i++)
        {
            _childlist[i]._spriteRender.color = new Color(1, 1, 1, 1);
        }
    }


    /// <summary>
    /// Deactivating each cloud also ends its bounds coroutine, while the cloud's own _isPlay is
    /// left as it was, and Play uses it to choose which clouds to resume.
    /// </summary>
    public void Stop()
    {
        _isPlay = false;

        for (int i = 0; i < _childlist.Count; i++)
        {
            _childlist[i].gameObject.SetActive(false);

            // Resumed clouds reuse their current sprite, so after a Stop they show a normal
            // sprite.
            _childlist[i]._spriteRender.sprite = _sprites[Random.Range(0, _sprites.Length)];
        }
    }

    public void Play()
    {
        _isDark =false;
        _isPlay = true;
        for (int i = 0; i < _childlist.Count; i++)
        {
            if (_childlist[i]._isPlay)
            {
                _childlist[i].gameObject.SetActive(true);
                // SetCloud starts the bounds check again, since deactivation in Stop ended it.
                _childlist[i].SetCloud(_childlist[i]._spriteRender.sprite, _childlist[i]._currentDirection, _childlist[i]._currentSpd);

            }
        }
    }

    public void Play_Dark()
    {
        // _isPlay is left unchanged, so spawning goes on only if Play turned it on earlier.
        _isDark = true;
        for (int i = 0; i < _childlist.Count; i++)
        {
            if (_childlist[i]._isPlay)
            {
                _childlist[i].gameObject.SetActive(true);
                _childlist[i].SetCloud(_childlist[i]._spriteRender.sprite, _childlist[i]._currentDirection, _childlist[i]._currentSpd);

                Sprite sprite = _darkSprites[Random.Range(0, _darkSprites.Length)];


                // Swaps in a random dark sprite and keeps the direction and speed.
                _childlist[i].SetCloud(sprite, _childlist[i]._currentDirection, _childlist[i]._currentSpd);

            }
        }
    }
}

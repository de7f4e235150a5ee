/*
 * Keeps a pool of fire objects under this transform and drops one from the top of the screen at a
 * fixed interval. Init builds the pool on its first call, hides every child on later calls, and
 * restarts the spawn coroutine. That coroutine waits for the player to exist and move past z 0,
 * then fires every _makeTime seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZGMissileManager : MonoBehaviour 
{
    public Transform _firePrefab;
    public float _makeTime = 10;
    private Transform _thisTRS;

    private int _makeCount = 10;

    private List<GameObject> _effectObjList = new List<GameObject>();

    private Vector3 _pos = Vector2.zero;

	private void Awake () 
	{
        Init();
    }

    public void Init()
    {
        _thisTRS = transform;

        // The pool of ten is created only while the list is empty, and later calls reuse it.
        if (_effectObjList.Count <= 0)
        {
            for (int i = 0; i < _makeCount; ++i)
            {
                Transform obj = Instantiate(_firePrefab);
                if (obj != null)
                {
                    obj.parent = _thisTRS;
                    obj.gameObject.SetActive(false);
                    _effectObjList.Add(obj.gameObject);
                }
            }
        }
        else
        {
            for (int i = 0; i < _thisTRS.childCount; ++i)
            {
                _thisTRS.GetChild(i).gameObject.SetActive(false);
            }
        }

        // The coroutine is stopped and started by name, so a repeated Init leaves only one spawn
        // loop running.
        StopCoroutine("FireMakeCoroutine");
        StartCoroutine("FireMakeCoroutine");
    }

    System.Collections.IEnumerator FireMakeCoroutine()
    {
        while (ZGPlayer.player == null)
            yield return null;

        // z is truncated to int, so 0.9 still counts as 0 and the loop keeps waiting, checking
        // once a second.
        while ((int)ZGPlayer.player.cachedTransform.position.z <= 0)
        {
            yield return new WaitForSeconds(1);
        }

        while (true)
        {
            yield return new WaitForSeconds(_makeTime);
            OnFire();
        }
    }

    Transform GetFire()
    {
        for (int i = 0; i < _effectObjList.Count; ++i)
        {
            if (_effectObjList[i].activeSelf == false) return _effectObjList[i].transform;
        }
        // Null means every pooled fire is active, and OnFire then does nothing.
        return null;
    }

    public void OnFire()
    {
        Transform fire = GetFire();
        if (fire != null)
        {
            fire.gameObject.SetActive(true);

            // 위치 조정 
            _pos.x = Random.Range(0.3f, 0.8f);
            // A viewport x between 0.3 and 0.8 with y of 1 places the fire on the top edge in the
            // middle part of the view. z is then forced to 0 in world space.
            _pos.y = 1;
            _pos = Camera.main.ViewportToWorldPoint(_pos);
            _pos.z = 0;
            fire.position = _pos;

            // 파티클 작동 
            ParticleSystem[] pArr = fire.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem p in pArr)
            {
                p.Play();
            }
            
        }
    }


}

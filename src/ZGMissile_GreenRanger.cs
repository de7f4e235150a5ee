/*
 * Homing player missile. On Start it is destroyed if the target's z is no more than one unit
 * beyond its own; otherwise it plays a sound and runs Init, which cycles colours every 0.1 seconds
 * and turns the sprite toward the target. Each LateUpdate it eases toward a point a little above
 * the target. Within 0.8 units it damages the target's ZGMonster by the player's attack plus level
 * and destroys itself. It is also destroyed once the target is gone.
 */
using UnityEngine;
using System.Collections;

public class ZGMissile_GreenRanger : ZGPlayerMissile {

    public Color[] _color;

    public float _spd = 5;

    public string _soundName = "laser";

    #region Unity Frame

    void Start()
    {
        // 이미 지나침
        if (_target.position.z - 1f <= _thisTRS.position.z) {
            Destroy(gameObject);
            return;
        }

        // An empty _soundName plays nothing.
        if (!string.IsNullOrEmpty(_soundName))
        {
            ZGSoundMgr.PlaySound(_soundName);
        }
        
        Init();
    }

    #endregion

    #region Private Methods

    protected virtual void Init()
    {
        StartCoroutine(ColorChange());

        _thisTRS.LookAt2D(_target, Vector2.up);
    }
    

    #endregion

    IEnumerator ColorChange()
    {
        int cnt = 0;

        while (true)
        {
            _spriteRenderer.color = _color[cnt++];

            // The index goes back to 0 after the last colour.
            if (_color.Length <= cnt)
            {
                cnt = 0;
            }

            yield return new WaitForSeconds(0.1f);
        }

    }

    void LateUpdate()
    {
        if (_target != null)
        {
            Vector3 targetPos = _target.position;
            targetPos.y += 0.16f;
            // Lerp by deltaTime times _spd closes a share of the remaining gap each frame; at 60
            // fps and _spd 5 that is about 8% per frame, so the missile slows as it closes in.
            _thisTRS.position = Vector3.Lerp(_thisTRS.position, targetPos, Time.deltaTime * _spd);
            if (Vector3.Distance(_thisTRS.position, targetPos) < 0.8f)
            {
                ZGMonster monster = _target.GetComponent<ZGMonster>();
                if (monster != null)
                {
                    monster.Hit(ZGPlayer.player._playerData.ATT + ZGPlayer.player._playerData.LEVEL);
                }

                Destroy(gameObject);
            }
        }

        if (_target == null)
        {
            Destroy(gameObject);
        }
    }
}

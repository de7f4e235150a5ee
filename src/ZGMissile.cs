using UnityEngine;

/// <summary>
/// A falling missile that burns the knight (FIRE_DIE) when it overlaps the player in the XY plane.
/// </summary>
public class ZGMissile: MonoBehaviour
{
    public float _minSpd = 0.5f;
    public float _maxSpd = 1.0f;

    public SphereCollider _spherecollider;

    private float _radius;

    private float _currentSpd;

    private Transform _thisTRS;
    void Start()
    {
        _currentSpd = Random.Range(_minSpd, _maxSpd);
        _thisTRS = transform;
        // z is forced to 0 so only x and y matter for the overlap test.
        _thisTRS.position = new Vector3(_thisTRS.position.x, _thisTRS.position.y, 0);

        _radius = _spherecollider.radius;
    }

    void LateUpdate()
    {
        _thisTRS.Translate(Vector3.down * Time.deltaTime * _currentSpd);

        Vector3 dis = ZGPlayer.player.cachedTransform.position - _thisTRS.position;

        // Squared distances are compared, which avoids a square root.
        float sum = dis.x * dis.x + dis.y * dis.y;
        float rad = _radius * _radius;

        // An overlap with a live, unshielded knight ends the run with FIRE_DIE.
        if (rad >= sum && ZGPlayer.player._charaterType == CHARACTER_STATE_TYPE.LIFE && !ZGPlayer.player.TEST_MODE && ZGPlayer.player._buffData[0].BUFF != PLAYER_BUFF.SHIELD)
        {
            ZGPlayer.player.SetState((int)CHARACTER_STATE_TYPE.FIRE_DIE);

        }


        // The missile is put away once it has fallen below the bottom of the view.
        Vector3 currentPos = Camera.main.WorldToViewportPoint(_thisTRS.position);
        if (currentPos.y < 0.0f)
        {
            gameObject.SetActive(false);
        }
    }
}

/*
 * Moves one pooled cloud sprite in a fixed direction at a fixed speed and switches it off once it
 * leaves the view. SetCloud sets the sprite, speed and direction, activates the object and starts
 * a bounds check that runs every 0.2 seconds. The object starts inactive, so the manager can treat
 * inactive clouds as free.
 */
using UnityEngine;
using System.Collections;

public class ZGCloud : MonoBehaviour {

    public SpriteRenderer _spriteRender;

    [HideInInspector]
    public Vector3 _currentDirection = Vector3.zero;
    [HideInInspector]
    public Transform _thisTRS;
    [HideInInspector]
    public float _currentSpd;
    [HideInInspector]
	public bool _isPlay;

    void Awake()
    {
        _thisTRS = transform;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The position is set before the cloud is activated, so the first bounds check sees the new
    /// position.
    /// </summary>
    public void SetCloud(Sprite sprite, Vector3 dir, float spd, Vector3 StartPos)
    {
        _thisTRS.position = StartPos;
        SetCloud(sprite, dir, spd);
    }


    public void SetCloud(Sprite sprite,Vector3 dir,float spd)
    {
        _spriteRender.sprite = sprite;
        _currentSpd = spd;
        _currentDirection = dir;
        gameObject.SetActive(true);
        _isPlay = true;
        StartCoroutine(PosChecekCoroutine());
    }

    IEnumerator PosChecekCoroutine()
    {
        while (true)
        {
            Camera cam = Camera.main;

            Vector3 viewPos = cam.WorldToViewportPoint(_thisTRS.position);

            // A margin of a tenth of the screen is allowed past the left, right and bottom edges;
            // the top is not checked, so clouds spawned above the screen are kept.
            if (viewPos.x > 1.1f || viewPos.x < -0.1f || viewPos.y < -0.1f)
            {


                break;
            }

            yield return new WaitForSeconds(0.2f);
        }

        gameObject.SetActive(false);
        // Cleared only when the cloud leaves the view, not when it is deactivated from outside.
        _isPlay = false;
	}

    void Update()
    {
        // Translate works in local space by default, so the direction follows the cloud's
        // rotation.
        _thisTRS.Translate(_currentDirection * _currentSpd * Time.deltaTime);
    }
}

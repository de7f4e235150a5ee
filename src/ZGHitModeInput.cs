/*
 * Jumps this object to a random viewport spot, x from 0.25 to 0.8 and y from 0.25 to 0.75, through
 * the UI camera. The first jump comes after 5 seconds and later ones every 1 to 5 seconds while
 * hit mode plays, and the object deactivates itself once hit mode ends.
 */
using UnityEngine;

public class ZGHitModeInput : MonoBehaviour
{
	public UnityEngine.Camera _uiCamera;
	Transform _thisTRS;
	float _posChangeTime = 5f;

	void Start ()
	{
		_thisTRS = transform;
		NewPos();
	}

	void Update ()
	{
		if(ZGPlayer.player._isHitModePlay)
		{
			
			if(_posChangeTime>0)
			{
				_posChangeTime -= Time.deltaTime;
			}
			else
			{
				_posChangeTime = Random.Range(1f,5f);
				NewPos();
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	void NewPos()
	{
		Vector3 point=Vector3.zero;
		point.x = Random.Range(0.25f, 0.8f);
		point.y = Random.Range(0.25f, 0.75f);
		_thisTRS.position = _uiCamera.ViewportToWorldPoint(point);
	}
}

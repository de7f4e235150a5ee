/*
 * Moves this UI element over _target each LateUpdate, going through viewport coordinates from
 * Camera.main to the UI camera and then shifting by _offset in UI world units. Nothing moves while
 * _target is null.
 */
using UnityEngine;

public class ZGGiftCoinNPCLabel : MonoBehaviour
{
	public NGUILabelChange _label;
	[HideInInspector]public Transform _target;
	public UnityEngine.Camera _uiCamera;
	public Vector2 _offset = Vector2.zero;
	Transform _thisTRS;
	void Awake()
	{
		_thisTRS = transform;
	}

	void LateUpdate ()
	{
		if(_target!=null)
		{
			var viewportPoint = Camera.main.WorldToViewportPoint(_target.position);
			var uiPos = _uiCamera.ViewportToWorldPoint(viewportPoint);
			uiPos.x += _offset.x;
			uiPos.y += _offset.y;
			uiPos.z = 0;
			_thisTRS.position = uiPos;
		}
	}
}

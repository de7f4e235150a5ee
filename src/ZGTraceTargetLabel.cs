/*
 * Pins a label over a world target. OnOpen sets the target and shows it. Each LateUpdate maps the
 * target from the player camera to screen and then to UI world space, adds the offsets and zeroes
 * z. With no target only the label is disabled.
 */
using UnityEngine;

public class ZGTraceTargetLabel : MonoBehaviour 
{
	public NGUILabelChange _labelChange;
	public UILabel _label;

	public Camera _playerCamera;
	public Camera _UiCamera;
	
	public float _xOffset;
	public float _yOffset;
	
	Transform _thisTRS;
	Transform _target;
	
	void Awake()
	{
		_thisTRS = transform;
	}
	
	public void OnOpen(Transform traget)
	{
		_target = traget;
		gameObject.SetActive(true);
	}
	void LateUpdate()
	{
		if( _target != null )
		{
			Vector3 screenPoint = _playerCamera.WorldToScreenPoint(_target.position);
			Vector3 UIWorldPoint = _UiCamera.ScreenToWorldPoint(screenPoint);

			UIWorldPoint.x += _xOffset;
			UIWorldPoint.y += _yOffset;
			// Keeps the label on the UI plane.
			UIWorldPoint.z = 0;
			
			_thisTRS.position =  UIWorldPoint;
			_label.enabled = true;
		}
		else
		{
			_label.enabled = false;
		}
	}
}

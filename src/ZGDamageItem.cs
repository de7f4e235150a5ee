/*
 * Shows a floating damage number. Init sets the text, the colour and a shrink-in for critical
 * hits, then fixes a world point at the target plus an offset and some jitter. Both Init and
 * LateUpdate project that point through the main camera's viewport into UI-camera world space. The
 * number stays pinned to where the hit landed even when the camera moves. LateUpdate relies on the
 * UI camera stored by Init.
 */
using UnityEngine;

public class ZGDamageItem : MonoBehaviour {

	public UILabel			_label;
	
	Camera					_uiCamera;
	
	/// <summary>
	/// Yellow (1, 0.9, 0) marks critical hits, and white marks normal ones.
	/// </summary>
	static Color	_criColor = new Color( 1.0f, 0.9f, 0.0f );
	
	Transform _thisTrs;
	public Vector3 _offset = Vector3.zero;
	/// <summary>
	/// Captured once in Init, so the number stays where the hit landed even if the target moves.
	/// </summary>
	Vector3 _initPos = Vector3.zero;
	
	//--------------------------------------------------------------------------------------------------------
	void Awake() {
		_thisTrs = transform;
	}
	
	//--------------------------------------------------------------------------------------------------------
	public void Init( Camera uiCamera, Transform target, int damage, bool isCri ) {

		if( _label != null ) {
			_label.text = damage.ToString();
			_label.color = isCri ? _criColor : Color.white;
			
			if( isCri ) {
				// A critical number starts at 3x scale and tweens to normal size over 0.2 s.
				_thisTrs.localScale = Vector3.one * 3.0f;
				TweenScale.Begin(this.gameObject, 0.2f, Vector3.one);
			}
		}
		
		_uiCamera = uiCamera;
		_initPos = target.position + _offset;
		// Adds up to 0.05 world units of horizontal jitter, so repeated hits on one target spread
		// apart.
		_initPos.x += Random.Range( -0.05f, 0.05f );
		
		//.좌표 옮기기
		Vector3 viewPos = Camera.main.WorldToViewportPoint(_initPos);
		Vector3 uiPos = uiCamera.ViewportToWorldPoint(viewPos);
		// Flattened onto the UI plane at z = 0.
		uiPos.z = 0.0f;
		_thisTrs.position = uiPos;
	}
	//--------------------------------------------------------------------------------------------------------
	void LateUpdate() {
		//.좌표 옮기기
		Vector3 viewPos = Camera.main.WorldToViewportPoint(_initPos);
		Vector3 uiPos = _uiCamera.ViewportToWorldPoint(viewPos);
		uiPos.z = 0.0f;
		_thisTrs.position = uiPos;
	}
	public void DestoryItem() {
		Destroy( this.gameObject );
	}

	//--------------------------------------------------------------------------------------------------------
}

/*
 * Shows a speech bubble that follows a world target on the UI camera and hides after a time.
 * OnTalkUI sets the text, fades the sprite in and sets 3.5 s; the overload with a callback sets
 * 1.75 s and runs Next once at the end. LateUpdate counts down and maps the target from the main
 * camera to the UI camera.
 */
using UnityEngine;

public class ZGTalkUI : MonoBehaviour 
{
	const float MAX_PLAY_TIME = 3.5f;
	public UILabel _label;
	public UISprite _sprite;

	Camera _uiCamera;
	
	Transform _target;
	Transform _thisTRS;
	
	float _playTime;
	float _yOffset;

	System.Action _next;

	void Awake()
	{
		_thisTRS = transform;
		// Expects the UI camera on the grandparent object.
		_uiCamera = _thisTRS.parent.parent.GetComponent<Camera>();
	}
	
	public void OnTalkUI(Transform Target, string text, float yOffset )
	{
		_target = Target;
		_next = null;
		
		_playTime = MAX_PLAY_TIME;
		
		gameObject.SetActive(true);
		_label.text = text;
		
		_sprite.alpha = 0.0f;

		_yOffset = yOffset;

		TweenAlpha.Begin(_sprite.gameObject, 0.4f, 1);
	}
	public void OnTalkUI(Transform Target, string text, float yOffset, System.Action Next)
	{
		OnTalkUI(Target,text, yOffset);
		_playTime = 0.35f * 5;
		_next = Next;
	}
	public void Clk_ScreenToSkip()
	{
		// The next LateUpdate then ends the bubble and runs any callback.
		_playTime = 0.0f;
	}
	
	void LateUpdate()
	{
		_playTime -= Time.deltaTime;
		
		if(_playTime > 0)
		{	
			if(_target != null)
			{
				Vector3 v = _uiCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(_target.position));
				
				v.y += _yOffset;
				v.z = 0;
				_thisTRS.position = v;
			}
			else
			{
				// A lost target hides the bubble without running _next.
				gameObject.SetActive(false);
			}
		}
		else
		{
			if(_next != null)
			{
				_next();
			}
			_next = null;
			gameObject.SetActive(false);			
		}
	}
}

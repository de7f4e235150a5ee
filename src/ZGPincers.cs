/*
 * Animates a claw that drops onto a target UI element, grabs it, rises and then runs a callback.
 * Play stores the callback and starts the Move coroutine on the single instance. Move lowers the
 * widget until its head reaches the target, then shows a box with the target's sprite and hides
 * the target. Finally it raises the widget back to its starting height.
 */
using UnityEngine;
using System.Collections;

public class ZGPincers : MonoBehaviour 
{
	public delegate void delegateVoidFunc();
	
	public Transform _target;
	public Transform _box;
	
	Transform _thisTRS;
	
	public Camera _uiCamera;
	
	public GameObject _colliderObj;
	
	public Transform _head;
	
	public float _offsetY;
	
	public int _spd = 1;
	
	Vector3 _oriPos = (Vector3.zero);
	
	public UIWidget _widget;
	
	delegateVoidFunc _nextFunc;
	
	static ZGPincers _instance = null;
	void Awake()
	{
		_instance = this;
		_thisTRS = transform;
		// Starting position, restored in OnEnable so every run begins from here.
		_oriPos = _thisTRS.position;
		Init();
		gameObject.SetActive(false);
	}
	
	void Init()
	{
		_colliderObj.SetActive(false);
		_box.gameObject.SetActive(false);
	}
	
	void OnEnable()
	{
		Init();
		_widget.transform.position = _oriPos;
	}
	
	void Go( Transform target)
	{
		_target = target;
		gameObject.SetActive(true);
		StartCoroutine(Move());
		// The collider is enabled after activation because OnEnable's Init switches it off.
		_colliderObj.SetActive(true);
	}
	
	public static void Play(Transform target, delegateVoidFunc nextFunc)
	{
		if(_instance != null)
		{
			_instance._nextFunc = nextFunc;
			_instance.Go(target);
		}
	}
	
	IEnumerator Move()
	{
		if(_target != null)
		{
			Vector3 pos1 = _uiCamera.WorldToScreenPoint(_target.position);
			Vector3 pos2 = _uiCamera.WorldToScreenPoint(_head.position);
			
			float dis = Mathf.Abs(pos1.y - pos2.y);
			bool _openSound = false;
			// Descends while the target is more than 4 screen pixels below the head. The sound
			// plays once, when the gap falls under 88 pixels.
			while(dis > 4f && pos1.y < pos2.y - 4f)
			{
				if(dis < 88f && !_openSound)
				{
					_openSound = true;
					ZGSoundMgr.PlaySound("box_open1");
				}
				_widget.transform.Translate(Vector3.down * Time.deltaTime * _spd);
				pos1 = _uiCamera.WorldToScreenPoint(_target.position);
				pos2 = _uiCamera.WorldToScreenPoint(_head.position);
				
				dis = Mathf.Abs(pos1.y - pos2.y);
				yield return new WaitForSeconds(Time.deltaTime);
			}
		
			_box.position 				= _head.position;
			_box.gameObject.SetActive(true);
			_box.GetComponent<UISprite>().spriteName = _target.GetComponent<UISprite>().spriteName;
			
				
			
			_target.gameObject.SetActive(false);
			while(_widget.transform.position.y < _oriPos.y)
			{
				_widget.transform.Translate(Vector3.up * Time.deltaTime * _spd);
				yield return new WaitForSeconds(Time.deltaTime);
			}
		}
		Init();
		gameObject.SetActive(false);
		
		_target = null;
		ZGSoundMgr.PlaySound("box_open2");
		// Cleared before invoking, so the callback can call Play again without its new callback
		// being wiped.
		delegateVoidFunc next = _nextFunc;
		_nextFunc = null;
		if(next != null)
		{			
			next();
		}
	}
}

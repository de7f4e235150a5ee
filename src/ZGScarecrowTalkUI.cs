/*
 * Shows a talk label that follows a scarecrow on screen. Static calls on the instance that Awake
 * records set the target and open the UI with plain text or a localized key. Each LateUpdate
 * projects the target through the player camera into screen space, back through the UI camera, and
 * then adds the offsets. With no target the label is disabled, but the object stays active.
 */
using UnityEngine;

public class ZGScarecrowTalkUI : MonoBehaviour
{
	public NGUILabelChange _labelChange;
	public UILabel _label;

	public Camera _playerCamera; //플레이어 Ui 
	public Camera _UiCamera;
	
	public float _xOffset;
	public float _yOffset;

	Transform _thisTRS;

	ZGScarecrow _target;


	public static ZGScarecrowTalkUI _instance = null;

	
	void Awake()
	{
		_thisTRS = transform;
	
		_instance = this;
	}


	public static void SetScarecrow(ZGScarecrow scarecrow)
	{
		if(_instance != null)
		{
			_instance._target = scarecrow;
		}
		else
		{
			ZGLog.LogError("_instance is null");
		}
    }


	public static void OnOpen(string timeText)
	{
		if(_instance != null)
		{
			_instance.Open(timeText);
		}
		else
		{
			ZGLog.LogError("_instance is null");
		}
	}

	public static void OnOpenReady()
	{
		if(_instance != null)
		{
			_instance.OpenText("ID_READY");
		}
		else
		{
			ZGLog.LogError("_instance is null");
		}
	}

	public static void OnClose()
	{
		_instance.gameObject.SetActive(false);
	}

	//UI를 출력한다.
	public void Open(string timeText)
	{
		_label.text = timeText;

		gameObject.SetActive(true);
	}

	public void OpenText(string timeText)
	{
		_labelChange.Set(timeText);
		
		gameObject.SetActive(true);
	}


	/// <summary>
	/// LateUpdate runs after every Update of the frame, so movement made in Update is already
	/// included.
	/// </summary>
	void LateUpdate()
	{
		if(_target != null)
		{
			Vector3 screenPos = _playerCamera.WorldToScreenPoint(_target._thisTRS.position);

			Vector3 uiWorldPos = _UiCamera.ScreenToWorldPoint(screenPos);

			uiWorldPos.x += _xOffset;
			uiWorldPos.y += _yOffset;
			// World z is forced to 0 whatever depth the projection gave.
			uiWorldPos.z = 0;

			_thisTRS.position = uiWorldPos;


			_label.enabled = true;
		}
		else
		{
			_label.enabled = false;
		}
	}
	
}

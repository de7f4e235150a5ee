/*
 * Shows server notices one at a time from a queue that callers fill through NotifyData. Open
 * dequeues the next notice, skips ones the player chose to ignore, fills the view and shows it.
 * Once the queue is empty, the object destroys itself. Type "R" notices carry a coin or knight
 * reward, which Clk_Take grants and then reports through two chained server requests. Type "G"
 * notices offer a toggle to stop showing them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class tagNotifyData
{
	public string ID = string.Empty;
	public string Type = string.Empty;
	public string Title = string.Empty;
	public string Text = string.Empty;
	public string RewardID = string.Empty;
	public int RewardCount = 0;
}

public class ZGNotifyUI : MonoBehaviour 
{
	public UILabel 	_title;
	public UILabel  _text;
	
	public GameObject _rewardObjectGroup;
	public UILabel _rewardCount;
	public UISprite _rewardSprite;
	
	public UIToggle _toggle;
	public GameObject _toggleGroup;
	
	public Transform _TakeEffectTrs;
	
	public ZGTakeCharacterUI _characterObject;
	
	Queue<tagNotifyData> _notify = new Queue<tagNotifyData>();
	
	tagNotifyData _currentNotify;
	
	static Dictionary<string,int> jw;
	
	private static ZGNotifyUI _instance = null;

    /// <summary>
    /// Null until Awake has set the instance.
    /// </summary>
    public static Queue<tagNotifyData> NotifyData
    {
        get
        {
            if (_instance != null)
            {
                return _instance._notify;
            }
            return null;
        }
    }
	
	/// <summary>
	/// Starts hidden; Open activates it once a notice is available.
	/// </summary>
	void Awake()
	{
		_instance = this;

		gameObject.SetActive(false);
	}

	
	public static void OnOpen()
	{
        if (_instance != null)
        {
            _instance.Open();
        }
	}
	
	void Open()
	{
		_characterObject.gameObject.SetActive(false);
		
        if (_notify.Count > 0)
		{
            _currentNotify = _notify.Dequeue();
			
			// Each recursive call dequeues one more notice, so the recursion ends when the queue
			// is empty.
			if(IsIgnore)
            {
                Open();
                return;
            }
			
            Set(_currentNotify);

            gameObject.SetActive(true);
		}
		else if (gameObject.activeSelf)
		{
			Destroy( gameObject );
		}
	}
	
	void IgnoreNotify()
	{
		PlayerPrefs.SetString(NOTICE_ID(_currentNotify), "Ignore");
	}
	
	/// <summary>
	/// A notice is ignored when any non-empty value is stored under its key in PlayerPrefs.
	/// </summary>
	bool IsIgnore
	{
		get
		{
			string IG = NOTICE_ID(_currentNotify);
			return !string.IsNullOrEmpty(PlayerPrefs.GetString (IG, string.Empty));
		}
	}
	
	/// <summary>
	/// The key is Type followed by ID. Example: Type "R" and ID "12" give "R12"; a null notice
	/// gives an empty key.
	/// </summary>
	string NOTICE_ID(tagNotifyData data)
	{
		if(data != null)
		{
			return string.Format("{0}{1}",data.Type, data.ID);
		}
		return string.Empty;
	}
	
	void Set(tagNotifyData data)
	{
		_title.text = data.Title;
		_text.text = data.Text;

		// Other types leave both groups as they were.
		switch(data.Type)
		{
			case "R":
				
				if(data.RewardID.Equals("COIN"))
				{
					_rewardSprite.spriteName = "gamble_coin4";
					
					if(data.RewardCount > 0)
					{
						_rewardCount.text = string.Format("{0:0}", data.RewardCount);
					}
					else
					{
						_rewardCount.text = string.Empty;
					}
				}
				else
				{
					var knightData = ZGDataContainer.GetKnightData(data.RewardID);
					if(knightData != null)
					{
						_rewardSprite.spriteName = knightData.UI_NAME;
						_rewardCount.text = ZGLocalize.Text( knightData.NAME );
					}
				}
				_rewardObjectGroup.SetActive(true);
				_toggleGroup.SetActive(false);
				break;
				
			case "G":
				_rewardObjectGroup.SetActive(false);
				_toggleGroup.SetActive(true);
				break;
		}
	}
	
	public void Clk_Take()
	{
		_rewardObjectGroup.SetActive(false);
		// The reward is applied locally first. The server then gets the user info, and
		// UpdateNotfyData sends the notice ID when that reply arrives.
		if(_currentNotify.Type.Equals("R"))
		{
			if(_currentNotify.RewardID.Equals("COIN"))
			{				
				ZGMenuProc_RePlay.GetCoinLabelDraw ( _TakeEffectTrs, _currentNotify.RewardCount);
				
				ZGPlayerData._coin += _currentNotify.RewardCount;
			}
			else
			{
				_characterObject.Open(_currentNotify.RewardID);
				ZGSoundMgr.PlaySound("box_open2");
				
				var data = ZGDataContainer.GetKnightData(_currentNotify.RewardID);
				
				if(data != null)
				{
					ZGPlayerData.AddCharacter(data);
				}
			}
		}
		
		ZGPlayer.player._setuserInfo._serverReceive = UpdateNotfyData;
		ZGWWW.Connect(ZGPlayer.player._setuserInfo);
		ZGPlayerInfoUi.Refresh();
	}
	
	void UpdateNotfyData(Boomlagoon.JSON.JSONObject obj)
	{
		ZGPacket_SetNotify.NOTICE_ID = NOTICE_ID(_currentNotify);
		ZGWWW.Connect(ZGWWW._setNotifyData);
	}
	
	public void Clk_Close()
	{
		// A checked toggle stores the ignore mark and is then cleared for the next notice.
		if(_toggle.value)
		{
			IgnoreNotify();
			_toggle.value = false;
		}
		
		if(_notify.Count > 0)
		{
			Open();
		}
		else
		{
			Destroy( gameObject );
		}
	}
}

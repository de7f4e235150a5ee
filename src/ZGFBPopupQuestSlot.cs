/*
 * Shows one quest row with its title, progress count and bar, and coin or character reward, and
 * handles claiming that reward. SetUI merges the server's count and clear flag for the quest code
 * into the row's data. Clk_Get asks the server for the quest list again. When that reply shows the
 * target met and the quest not yet cleared, the reward is granted, the quest is marked cleared,
 * and player and quest data are sent back before the row and the player info refresh.
 */
using UnityEngine;

public class ZGFBPopupQuestSlot : MonoBehaviour
{
	public UILabel 		_title;
	public UILabel 		_value;
	public UISprite		_icon;
	public UILabel		_rewardLabel;
	public UISprite 	_buttonSprite;
	public UISlider 	_prograssBar;
	
	private BoxCollider				_buttonCollider;
	private ZGFBPopupQuestData 		_data;
	
	public GameObject 		_checkMark;
	
	public string QuestCode
	{
		get
		{
			return _data!=null ? _data.CODE : string.Empty; 
		}
	}
    
    public ZGFBPopupQuest  _questPopup;

	private void Awake()
	{
		_buttonCollider = _buttonSprite.GetComponent<BoxCollider>();
	}
	
	public void SetUI(ZGFBPopupQuestData data)
	{
		_data = data;
		if(_data != null)
		{
			ZGPacket_GetFBQuestListData.ZGFBQuestData s_data = ZGPacket_GetFBQuestListData.Find(_data.CODE);
			if(s_data != null)
			{
				_data.CUR_CNT = s_data.Count;
				// A cleared quest is never claimable again. Otherwise it becomes claimable once
				// the count reaches MAX_CNT, for example 5 of 5.
				if(s_data.Clear == true)
					_data.IsComplete = false;
				else
					_data.IsComplete = _data.CUR_CNT >= data.MAX_CNT;
			}

			_title.text = ZGLocalize.Text(_data.TITLE);
			_value.text = string.Format("{0}/{1}", _data.CUR_CNT, data.MAX_CNT);
			
			if(_data.REWARD_TYPE.ToUpper().Equals("COIN"))
			{
				_icon.spriteName = _data.COIN_IMAGE;
				_rewardLabel.text = string.Format("{0:n0}", _data.REWARD);
			}
			else
			{
				ZGExcelData_Knight knightData = ZGDataContainer.GetKnightData(_data.CHARCODE);
				if(knightData != null)
				{
					_icon.spriteName = knightData.NAME;
					_rewardLabel.text = ZGLocalize.Text(knightData.UI_NAME);
				}
			}

			DisableButton(_data.IsComplete);

			// Max(1, …) keeps a zero MAX_CNT from causing a division by zero; 3 of 4 gives a bar
			// value of 0.75.
			_prograssBar.value = ((float)_data.CUR_CNT/Mathf.Max(1,_data.MAX_CNT));
		}
	}
	
	public void Refresh()
	{
		SetUI(_data);
	}

	public void Clk_Get()
	{
		ZGWWW._getFBQuestListData._serverReceive = ServerReceive;
		
        ZGWWW.Connect(ZGWWW._getFBQuestListData);
	}
    
	private void ServerReceive(Boomlagoon.JSON.JSONObject json)
	{
		ZGPacket_GetFBQuestListData.ZGFBQuestData s_data = ZGPacket_GetFBQuestListData.Find(_data.CODE);

		if(s_data.Count >= _data.MAX_CNT)
		{
			if(s_data.Clear == false)
			{
				// Clear is set first, so a second reply for the same quest skips the grant.
				s_data.Clear = true;
				
                // Only day quests (DTYPE "D") also count toward the total quest play.
                if(_data.DTYPE.Equals("D"))
				    ZGPacket_GetFBQuestListData.FBTotalQuestPlay();
                
				if(_data.REWARD_TYPE.ToUpper().Equals("COIN"))
				{
					ZGPlayerData._coin += _data.REWARD;

					if(this._questPopup != null)
						ZGFBPopup.ActionTakeEffect(_buttonSprite.cachedTransform, _data.REWARD);
				}
				else
				{
					ZGExcelData_Knight knightData = ZGDataContainer.GetKnightData(_data.CHARCODE);

					ZGFBPopup.ActionTakeEffect(_data.CHARCODE);
					if(knightData != null)
						ZGPlayerData.AddCharacter(knightData);
				}
				
				ZGWWW.Connect(ZGPlayer.player._setuserInfo);
				ZGWWW.Connect(ZGWWW._setFBQuestListData);

			}
		}
        
        Refresh();

		ZGPlayerInfoUi.Refresh();
	}
	
	/// <summary>
	/// The button is clickable only while active is true. When it is not claimable and the count
	/// already meets MAX_CNT, as for a cleared quest, the button is hidden and the check mark is
	/// shown. Without a collider nothing changes.
	/// </summary>
	private void DisableButton(bool active)
	{
		if(_buttonCollider != null)
		{
			_checkMark.SetActive(false);
			_buttonCollider.enabled = active;
			_buttonSprite.spriteName = (active) ? "UI_FB_BTN_6" : "UI_FB_BTN_5";
			
			if(active == false && _data.CUR_CNT >= _data.MAX_CNT)
			{
				_buttonSprite.cachedGameObject.SetActive(false);
				_checkMark.SetActive(true);
			}
		}
	}
}

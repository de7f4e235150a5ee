/*
 * Shows a town NPC's quest popup. OnOpen closes every tagPopupInfo entry, opens the first one
 * whose _questType matches and shows itself; that entry's Init fills the shared text label from
 * the matching quest. The accept and complete buttons call ZGExcelLoader_DailyQuest, hide the
 * popup and then call StateRefresh on the NPC stored by OnOpen. OnOpen must therefore run before
 * either button.
 */
using UnityEngine;

[System.Serializable]
public class tagPopupInfo
{
	public ZGTownNPCBase_QUEST.QUEST_NPC_TYPE _questType;

	public GameObject[] _openObjects; 

	private void Init(ZGQuestPopup popupUI)
	{
		tagDaliyQuestData[] quests = ZGDataContainer.GetQuest(ZGPlayer.player._playerData.ATT);

		tagDaliyQuestData findData = null;

		// QUEST_INIT entries describe the currently offered quest code; every other type describes
		// the accepted one.
		string findQuestCode = (_questType == ZGTownNPCBase_QUEST.QUEST_NPC_TYPE.QUEST_INIT 
		                        ? ZGExcelLoader_DailyQuest.CurrentCode
		                        : ZGExcelLoader_DailyQuest.AcceptCode);

		for(int i = 0; i < quests.Length; i++)
		{
			if(quests[i].Code.Equals(findQuestCode))
			{
				findData = quests[i];
				break;
			}
		}

		if(findData != null)
		{
			// Base text is the localized quest code. QUEST_PLAY appends progress, e.g.
			// "Name\n2/5", and QUEST_COMPLETE appends progress, "Complete" and the reward.
			string requestText = ZGLocalize.Text(findData.Code);

			switch(_questType)
			{
				case ZGTownNPCBase_QUEST.QUEST_NPC_TYPE.QUEST_PLAY:
				{
					requestText = string.Format("{0}\n{1}/{2}", 
					                            requestText, 
					                            ZGExcelLoader_DailyQuest.QuestPlayCount, 
					                            findData.Value);
					break;
				}

				case ZGTownNPCBase_QUEST.QUEST_NPC_TYPE.QUEST_COMPLETE:
				{
					requestText = string.Format("{0}\n{1}/{2}\n{3}", 
					                            requestText, 
					                            ZGExcelLoader_DailyQuest.QuestPlayCount, 
					                            findData.Value, "Complete");


					// The sixth open object of a complete entry holds the reward UILabel, which
					// reads "+" followed by Indemnify, e.g. "+100".
					_openObjects[5].GetComponent<UILabel>().text = string.Format("+{0}", findData.Indemnify);

					break;
				}
			}

			popupUI._textLabel.text = requestText;
		}
		else
		{
			Debug.Log("Quest is null");
			Debug.Log(string.Format("Quest CODE : {0}", findQuestCode));
		}

	}

	public void Open(ZGQuestPopup popupUI)
	{

		for(int i = 0; i < _openObjects.Length; i++)
		{
			_openObjects[i].SetActive(true);
		}

		Init(popupUI);
	}

	public void Close()
	{
		for(int i = 0; i < _openObjects.Length; i++)
		{
			_openObjects[i].SetActive(false); 
		}
	}
}

public class ZGQuestPopup : MonoBehaviour
{
	private ZGTownNPCBase_QUEST.QUEST_NPC_TYPE _questType;

	public UILabel _textLabel;

	/// <summary>
	/// Searched in order and the first entry with the requested type wins. A type with no entry
	/// leaves every entry closed and the popup's active state unchanged.
	/// </summary>
	public tagPopupInfo[] _info = new tagPopupInfo[3];

	private ZGTownNPCBase_QUEST _questNpc;

	public void OnOpen(ZGTownNPCBase_QUEST npc,ZGTownNPCBase_QUEST.QUEST_NPC_TYPE questType)
	{
		_questNpc = npc;

		for(int i = 0; i < _info.Length; i++)
		{
			_info[i].Close();
		}

		_questType = questType;

		tagPopupInfo openInfo = Find(_questType);

		if(openInfo != null)
		{
			openInfo.Open(this);

			gameObject.SetActive(true);
		}
	}

	///////////////////컨트롤/////////////////////////////////////
	private tagPopupInfo Find(ZGTownNPCBase_QUEST.QUEST_NPC_TYPE questType)
	{
		for(int i = 0; i < _info.Length; i++)
		{
			if(_info[i]._questType == questType)
			{
				return _info[i];
			}
		}

		return null;
	}

	public void Clk_Close()
	{
		for(int i = 0; i < _info.Length; i++)
		{
			_info[i].Close();
		}

		gameObject.SetActive(false);
	}

	public void Clk_Complete()
	{
		ZGExcelLoader_DailyQuest.CompleteQuest();

		gameObject.SetActive(false);

		_questNpc.StateRefresh();
	}

	public void Clk_Accept()
	{
		ZGExcelLoader_DailyQuest.AcceptQuest();

		gameObject.SetActive(false);

		_questNpc.StateRefresh();
	}
}

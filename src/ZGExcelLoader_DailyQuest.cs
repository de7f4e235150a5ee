/*
 * Loads daily quest rows from a CSV table and runs a daily cycle of DAILY_QUEST_CONT quest slots,
 * stored in EncryptedPlayerPrefs. GetQuestInfo either builds a new set for the day or rebuilds the
 * set saved earlier from its slot codes. A new set is built by filtering rows by weapon level,
 * shuffling them, keeping five, sorting them by Priority and saving each code to its slot. Slots
 * are played in order: the completed count indexes the current slot's code and progress counter,
 * and AcceptQuest copies that code into the accepted-quest key. The QuestPlay overloads advance
 * the counter when a game event matches the accepted quest, and CompleteQuest pays the reward and
 * moves on to the next slot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ZGExcelLoader_DailyQuest : ZKCSVReader {
	
	/// <summary>
	/// Number of quest slots per day; it bounds the slot keys, the completed count and how many
	/// quests MakeQuest keeps.
	/// </summary>
	public const int DAILY_QUEST_CONT = 5;
	
	/// <summary>
	/// Every parsed row, in table order; GetQuestID filters it and FindQuest searches it.
	/// </summary>
	public List<tagDaliyQuestData> _listItem = new List<tagDaliyQuestData>();
	/// <summary>
	/// Working buffer rebuilt by each MakeQuest call; callers receive a ToArray snapshot of it.
	/// </summary>
	private List<tagDaliyQuestData> _retItem = new List<tagDaliyQuestData>();
	
	/// <summary>
	/// Scratch list reused by GetQuestID and cleared on each call.
	/// </summary>
	private List<string> _saveQuestIDList = new List<string>();
	
	public override void SetData(List<Dictionary<string,object>> data)
	{
		_listItem.Clear();
		
		foreach (Dictionary<string,object> dic in data)
		{
            tagDaliyQuestData saveData = new tagDaliyQuestData();
		
			
				
				saveData.Code = dic["Code"].ToString();
				
			// A row with an empty Code is skipped before any other column is read, so blank rows
			// need no other valid cells.
			if(string.IsNullOrEmpty(saveData.Code)) continue;
			
			
				
				saveData.Priority = int.Parse(dic["Priority"].ToString());
				
				string questType = dic["QuestType"].ToString();
				// A QuestType string that matches no case leaves QuestType at its default value.
				switch(questType)
				{
				case "KILL":		saveData.QuestType = DALILYQUEST_TYPE.KILL;		break;
				case "REVIVE":		saveData.QuestType = DALILYQUEST_TYPE.REVIVE;	break;
				case "TAKE_COIN":	saveData.QuestType = DALILYQUEST_TYPE.TAKE_COIN;		break;
				case "DIE":			saveData.QuestType = DALILYQUEST_TYPE.DIE;		break;
				case "BUFF":		saveData.QuestType = DALILYQUEST_TYPE.BUFF;		break;
				case "HITMODE":		saveData.QuestType = DALILYQUEST_TYPE.HITMODE;	break;
				case "UPGEADE":		saveData.QuestType = DALILYQUEST_TYPE.UPGEADE;	break;
				case "LEVEL":		saveData.QuestType = DALILYQUEST_TYPE.LEVEL;		break;
				case "GAMBLE":		saveData.QuestType = DALILYQUEST_TYPE.GAMBLE;	break;
				case "ARRIVE":		saveData.QuestType = DALILYQUEST_TYPE.ARRIVE;	break;
				case "SHOP":		saveData.QuestType = DALILYQUEST_TYPE.SHOP;		break;
				case "TALK":		saveData.QuestType = DALILYQUEST_TYPE.TALK;		break;
				case "WAIT":		saveData.QuestType = DALILYQUEST_TYPE.WAIT;		break;
				case "CHEST":		saveData.QuestType = DALILYQUEST_TYPE.CHEST;		break;
				}
				
				saveData.NPC_ID = dic["NPC_ID"].ToString();
				
				// Numeric columns are parsed as double and then truncated to int, so a cell such
				// as "12.0" becomes 12.
				saveData.Weapon_Min = (int)double.Parse(dic["Weapon_Min"].ToString());
				
				saveData.Weapon_Max = (int)double.Parse(dic["Weapon_Max"].ToString());
				
				saveData.Target_Code = dic["Target_Code"].ToString();
				
				saveData.Value = (int)double.Parse(dic["Value"].ToString());
				
				saveData.Indemnify = (int)double.Parse(dic["Indemnify"].ToString());
				
				saveData.TEXT_ID = dic["Text_ID"].ToString();
			
			_listItem.Add(saveData);
		}
	}
	
	/// <summary>
	/// Returns a freshly made set when the saved date stamp is missing or older than today, and the
	/// set saved earlier today otherwise; weaponLv is used only in the first case.
	/// </summary>
	public tagDaliyQuestData[] GetQuestInfo(int weaponLv)
	{
		return IsNewQuest ? MakeDeilyQuest(weaponLv) : LoadDeilyQuest();
	}
	
	public static int COMPLETE_QUEST_CNT
	{
		get
		{
			// Number of finished slots, capped at DAILY_QUEST_CONT; it is also the index of the
			// slot now in play.
			return Mathf.Min(EncryptedPlayerPrefs.GetInt("DAILY_QUEST_COMPLETE_COUNT", 0), DAILY_QUEST_CONT);
		}
	}
	
	/// <summary>
	/// Clears every slot code, progress counter and the date stamp, so the next GetQuestInfo makes
	/// a new set; the completed count and the accepted quest are left as they are.
	/// </summary>
	public static void InitQuest()
	{
		for(int i=0; i<DAILY_QUEST_CONT; i++)
		{
			string codeSave = string.Format("DAILY_QUEST_MAKE_CODE_{0}", i);
			EncryptedPlayerPrefs.SetString(codeSave, string.Empty);
			
			
			string saveName = string.Format("DAILY_QUEST_COUNT_{0}", i);
			EncryptedPlayerPrefs.SetInt(saveName, 0);
		}
		
		EncryptedPlayerPrefs.SetString("DAILY_QUEST_MAKE_TIME", string.Empty);		
	}
	
	private tagDaliyQuestData[] MakeDeilyQuest(int weaponLv)
	{
		// An empty result means no row's weapon range contains weaponLv; this path returns an
		// empty array and saves nothing, so the date stays unstamped and the next call tries
		// again.
		string[] saveQuestID = GetQuestID(weaponLv);
		
		if(saveQuestID == null || saveQuestID.Length <= 0)
		{
			Debug.LogError("MakeDeilyQuest Error" + weaponLv);
			return new tagDaliyQuestData[0];
		}
		
		// The shuffle happens before MakeQuest takes the first DAILY_QUEST_CONT codes, so a
		// different subset of the eligible quests can be picked each day.
		IDShuffle(ref saveQuestID);
		
		MakeQuest(saveQuestID);
		
		// 파일 저장.
		EncryptedPlayerPrefs.SetString("DAILY_QUEST_MAKE_TIME", string.Format("{0}{1}{2}", DateTime.Now.Year.ToString(), DateTime.Now.Month.ToString("D2"), DateTime.Now.Day.ToString("D2")));
		// Slot i receives the code of the i-th quest after the priority sort, and its progress
		// counter is reset to 0.
		for(int i=0; i<_retItem.Count; i++)
		{
			if(_retItem[i] == null) continue;
			
			string codeSave = string.Format("DAILY_QUEST_MAKE_CODE_{0}", i);
			string code = _retItem[i].Code;
			EncryptedPlayerPrefs.SetString(codeSave, code);
			
			string saveName = string.Format("DAILY_QUEST_COUNT_{0}", i);
			EncryptedPlayerPrefs.SetInt(saveName, 0);
		}
		// A new day restarts at slot 0 with no quest accepted.
		EncryptedPlayerPrefs.SetInt("DAILY_QUEST_COMPLETE_COUNT", 0);
		EncryptedPlayerPrefs.SetString("DAILY_AcceptQuest", string.Empty);
		
		return _retItem.Count <= 0 ? null : _retItem.ToArray();
	}
	
	/// <summary>
	/// 저장된 퀘스트 불러오기.
	/// </summary>
	/// <returns></returns>
	private tagDaliyQuestData[] LoadDeilyQuest()
	{
		// Reads the slot codes in slot order; MakeQuest then sorts an already sorted list, so the
		// order matches what was saved.
		string[] loadQuestID = new string[DAILY_QUEST_CONT];
		for(int i=0; i<loadQuestID.Length; i++)
		{
			string loadString = string.Format("DAILY_QUEST_MAKE_CODE_{0}", i);
			
			loadQuestID[i] = EncryptedPlayerPrefs.GetString(loadString);
		}
		
		// Empty or unknown codes are logged and skipped inside MakeQuest, so the result can hold
		// fewer than DAILY_QUEST_CONT quests.
		MakeQuest(loadQuestID);
		
		
		return _retItem.ToArray();
	}
	
	
	
	/// <summary>
	/// 문지기의 무기 레벨로 퀘스트 ID를 찾아 반환한다.
	/// </summary>
	/// <param name="weaponLv"></param>
	/// <returns></returns>
	private string[] GetQuestID(int weaponLv)
	{
		_saveQuestIDList.Clear();
		
		for(int i=0; i<_listItem.Count; i++)
		{
			// A row is kept only when Weapon_Min <= weaponLv <= Weapon_Max, with both ends
			// inclusive; for example, level 5 matches a row with range 3 to 5 but not one with
			// range 6 to 9.
			if(weaponLv < _listItem[i].Weapon_Min) continue;
			if(weaponLv > _listItem[i].Weapon_Max) continue;
			
			
			_saveQuestIDList.Add(_listItem[i].Code);
		}
		
		return _saveQuestIDList.ToArray();
	}
	
	private void IDShuffle(ref string[] saveQuestID)
	{
		// Random.Range with int arguments excludes the upper bound, so the number of swaps falls
		// between 100 and 298.
		int shuffleCnt = UnityEngine.Random.Range(100, 200) + UnityEngine.Random.Range(0, 100);
		
		for(int i=0; i<shuffleCnt; i++)
		{
			// Each step swaps two positions chosen independently, and they may be the same index;
			// a one-element array is unchanged.
			int first = UnityEngine.Random.Range (0, saveQuestID.Length);
			int second = UnityEngine.Random.Range(0, saveQuestID.Length);
			
			string saveID = string.Empty;
			saveID = saveQuestID[first];
			saveQuestID[first] = saveQuestID[second];
			saveQuestID[second] = saveID;
		}
	}
	
	/// <summary>
	/// Rebuilds _retItem from the given codes, adding a new object filled through Copy for each
	/// matching row instead of the row itself.
	/// </summary>
	private void MakeQuest(string[] ID)
	{
		_retItem.Clear();
		for(int i=0; i<ID.Length; i++)
		{
			// Only the first DAILY_QUEST_CONT codes are considered, even when some of them are not
			// found.
			if(i >= DAILY_QUEST_CONT) break;
			
			
			tagDaliyQuestData saveQuest = FindQuest(ID[i]);
			if(saveQuest != null)
			{
				tagDaliyQuestData copyData = new tagDaliyQuestData();
				
				saveQuest.Copy(copyData);
				
				_retItem.Add(copyData);
			}
			else
			{
				Debug.Log(string.Format("MakeQuest Not Found Quest : ID = {0}", ID[i]));
			}
			
		}
		
		// 우선순위 정렬.
		
		for(int i=0; i<_retItem.Count; i++)
		{
			// Compares every pair (i, j) over the full range and exchanges their contents through
			// saveItem whenever entry i has the lower Priority, which leaves the list in ascending
			// Priority order. For example, with priorities 2,1 the pair i=1, j=0 has 1 < 2, so
			// they swap to 1,2. Equal priorities are never swapped.
			for(int j=0; j<_retItem.Count; j++)
			{
				tagDaliyQuestData saveItem = new tagDaliyQuestData();
				if(_retItem[i].Priority < _retItem[j].Priority)
				{
					
					_retItem[i].Copy(saveItem);
					
					_retItem[j].Copy(_retItem[i]);
					
					saveItem.Copy(_retItem[j]);
				}
			}
		}
	}
	
	/// <summary>
	/// Linear search that returns the first row whose Code is exactly equal, or null when there is
	/// none.
	/// </summary>
	private tagDaliyQuestData FindQuest(string Code)
	{
		for(int i=0; i<_listItem.Count; i++)
		{
			if(_listItem[i].Code.Equals(Code))
			{
				return _listItem[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// The stamp is the year followed by a two-digit month and a two-digit day, so as an integer a
	/// later calendar day is always larger. Any day after the stamp, or no stamp at all, counts as
	/// a new quest day.
	/// </summary>
	private static bool IsNewQuest
	{
		get
		{
			string makeTimeStr = EncryptedPlayerPrefs.GetString("DAILY_QUEST_MAKE_TIME", string.Empty);
			if(string.IsNullOrEmpty(makeTimeStr)) return true;
			
			int makeTime = int.Parse(makeTimeStr);
			int now = int.Parse(string.Format("{0}{1}{2}", DateTime.Now.Year.ToString(), DateTime.Now.Month.ToString("D2"), DateTime.Now.Day.ToString("D2")));
			
			if(now > makeTime) return true;
			
			return false;
		}
	}
	
	/// <summary>
	/// Returns the code saved for the slot now in play. Once every slot is done, the index points
	/// past the written slots, whose key no method here sets, so the empty default comes back.
	/// </summary>
	public static string CurrentCode
	{
		get
		{
			int saveCompCount = COMPLETE_QUEST_CNT;
			if(saveCompCount > ZGExcelLoader_DailyQuest.DAILY_QUEST_CONT)	return string.Empty;
			
			string codeSave = string.Format("DAILY_QUEST_MAKE_CODE_{0}", saveCompCount);
			return EncryptedPlayerPrefs.GetString(codeSave, string.Empty);
		}
	}
	
	/// <summary>
	/// True while at least one slot is unfinished.
	/// </summary>
	public static bool IsPlayQuest
	{
		get
		{
			return COMPLETE_QUEST_CNT < ZGExcelLoader_DailyQuest.DAILY_QUEST_CONT;
		}
	}
	
	/// <summary>
	/// Progress counter of the slot now in play.
	/// </summary>
	public static int QuestPlayCount
	{
		get
		{
			string saveName = string.Format("DAILY_QUEST_COUNT_{0}", COMPLETE_QUEST_CNT);
			return EncryptedPlayerPrefs.GetInt(saveName, 0);
		}
	}
	
	/// <summary>
	/// True only when the accepted code is found in the quest list for the player's ATT and its
	/// progress has reached Value. It is false on a new day, when nothing is accepted, or when the
	/// code is absent from that list.
	/// </summary>
	public static bool IsPlayQuestComplete
	{
		get
		{
			if(IsNewQuest) return false;
			
			tagDaliyQuestData[] quest = ZGDataContainer.GetQuest(ZGPlayer.player._playerData.ATT);
			tagDaliyQuestData targetQuest = null;
			for(int i=0; i<quest.Length; i++)
			{
				if(quest[i].Code.Equals(AcceptCode))
				{
					targetQuest = quest[i];
					break;
				}
			}
			
			if(targetQuest != null)
			{
				return targetQuest.Value <= QuestPlayCount;
			}
			
			return false;
		}
	}
	
	public static string AcceptCode
	{
		get
		{
			return EncryptedPlayerPrefs.GetString("DAILY_AcceptQuest");
		}
	}
	
	/// <summary>
	/// Accepts the quest of the slot now in play; progress counts only toward the code stored here.
	/// </summary>
	public static void AcceptQuest()
	{
		EncryptedPlayerPrefs.SetString("DAILY_AcceptQuest", CurrentCode);
		
		ZGPlayerInfoUi.DailyQuestRefresh();
	}
	
	/// <summary>
	/// Closes the accepted quest: adds its Indemnify to the coin total, advances the completed
	/// count and clears the accepted code. Finishing the last slot also raises the town level and
	/// calls ZGWWW.Connect and ZGGamePlay.INSTANCE.Play. If the accepted code is not in the current
	/// list, only the UI refresh runs.
	/// </summary>
	public static void CompleteQuest()
	{
		tagDaliyQuestData[] quest = ZGDataContainer.GetQuest(ZGPlayer.player._playerData.ATT);
		tagDaliyQuestData targetQuest = null;
		for(int i=0; i<quest.Length; i++)
		{
			if(quest[i].Code.Equals(AcceptCode))
			{
				targetQuest = quest[i];
				break;
			}
		}
		
		if(targetQuest != null)
		{
			int saveComCnt = COMPLETE_QUEST_CNT + 1;
			
			ZGPlayerData._coin += targetQuest.Indemnify;
			ZGPlayerInfoUi.Refresh();
			
			
			// The stored count is capped at DAILY_QUEST_CONT, while saveComCnt keeps the uncapped
			// value for the check below.
			EncryptedPlayerPrefs.SetInt("DAILY_QUEST_COMPLETE_COUNT", Mathf.Min(saveComCnt, ZGExcelLoader_DailyQuest.DAILY_QUEST_CONT));
			EncryptedPlayerPrefs.SetString("DAILY_AcceptQuest", string.Empty);
			
			if(saveComCnt >= ZGExcelLoader_DailyQuest.DAILY_QUEST_CONT)
			{
				// 다 깼으니 마을을 레벨업 해준다.
				ZGPlayerData._townLevel++;
				
				ZGWWW.Connect(ZGWWW._setServerData);
				
				ZGGamePlay.INSTANCE.Play();
			}
		}
		
		ZGPlayerInfoUi.DailyQuestRefresh();
	}
	
	/// <summary>
	/// Adds plusCnt to the progress counter of the slot in play, capped at the accepted quest's
	/// Value; for example, Value 10, counter 9 and plusCnt 3 store 10. It does nothing when no
	/// quest is accepted or the accepted quest is already complete.
	/// </summary>
	private static void PlayQuest(int plusCnt = 1)
	{
		if(string.IsNullOrEmpty(AcceptCode)) return;
		
		if(IsPlayQuestComplete) return;
		
		string saveName = string.Format("DAILY_QUEST_COUNT_{0}", COMPLETE_QUEST_CNT);
		int saveCount = EncryptedPlayerPrefs.GetInt(saveName, 0);
		saveCount += plusCnt;
		
		tagDaliyQuestData[] quest = ZGDataContainer.GetQuest(ZGPlayer.player._playerData.ATT);
		for(int i=0; i<quest.Length; i++)
		{
			if(quest[i].Code.Equals(AcceptCode))
			{
				EncryptedPlayerPrefs.SetInt(saveName, Mathf.Min(saveCount, quest[i].Value));
			}
		}
		
		ZGTownNPC.QuestStateRefresh();
		
		ZGPlayerInfoUi.DailyQuestRefresh();
	}
	
	/// <summary>
	/// Works like PlayQuest but stores Cnt as the absolute progress, capped at Value, and refreshes
	/// no UI; QuestPlay uses it for ARRIVE quests.
	/// </summary>
	private static void PlayQuestSet(int Cnt)
	{
		if(string.IsNullOrEmpty(AcceptCode)) return;
		
		if(IsPlayQuestComplete) return;
		
		string saveName = string.Format("DAILY_QUEST_COUNT_{0}", COMPLETE_QUEST_CNT);
		
		tagDaliyQuestData[] quest = ZGDataContainer.GetQuest(ZGPlayer.player._playerData.ATT);
		for(int i=0; i<quest.Length; i++)
		{
			if(quest[i].Code.Equals(AcceptCode))
			{
				EncryptedPlayerPrefs.SetInt(saveName, Mathf.Min(Cnt, quest[i].Value));
			}
		}
	}
	
	/// <summary>
	/// Returns the accepted quest while it is still in progress, or null when nothing is accepted,
	/// the quest is complete or its code is missing from the player's quest list.
	/// </summary>
	private static tagDaliyQuestData CurrentQuest
	{
		get
		{
			if(string.IsNullOrEmpty(AcceptCode)) return null;
			
			if(IsPlayQuestComplete)	return null;
			
			tagDaliyQuestData[] quest = ZGDataContainer.GetQuest(ZGPlayer.player._playerData.ATT);
			for(int i=0; i<quest.Length; i++)
			{
				if(quest[i].Code.Equals(AcceptCode))
				{
					return quest[i];
				}
			}
			
			return null;
		}
	}
	
	/// <summary>
	/// Each QuestPlay overload counts progress only when the event type equals CurrentQuest's type
	/// and, where a target is passed, that target also matches Target_Code.
	/// </summary>
	public static void QuestPlay(DALILYQUEST_TYPE questType)
	{
		if(CurrentQuest == null) return;
		
		if(CurrentQuest.QuestType.Equals(questType))
		{
			
			PlayQuest();
		}
	}
	
	public static void QuestPlay(DALILYQUEST_TYPE questType, int n)
	{
		if(CurrentQuest == null) return;
		
		if(CurrentQuest.QuestType.Equals(questType))
		{
			// An ARRIVE event carries the amount reached so far, so it replaces the counter; every
			// other type adds n.
			if(questType == DALILYQUEST_TYPE.ARRIVE)
			{
				PlayQuestSet(n);
			}
			else
			{
				PlayQuest(n);
			}
		}
	}
	
	public static void QuestPlay(DALILYQUEST_TYPE questType, ZGMonster monster)
	{
		if(CurrentQuest == null) return;
		
		if(CurrentQuest.QuestType.Equals(questType) && CurrentQuest.Target_Code.Equals(monster._monsterData.CODE))
		{
			
			PlayQuest();
		}
	}
	
	/// <summary>
	/// The chest argument is not examined; a matching type alone counts.
	/// </summary>
	public static void QuestPlay(DALILYQUEST_TYPE questType, ZGChest mimic)
	{
		if(CurrentQuest == null) return;
		
		if(CurrentQuest.QuestType.Equals(questType))
		{
			
			PlayQuest();
		}
	}
	
	public static void QuestPlay(DALILYQUEST_TYPE questType, PLAYER_BUFF buff)
	{
		if(CurrentQuest == null) return;
		
        // Buffs are compared against Target_Code by their enum name.
        string buffName = buff.ToString();
		if(CurrentQuest.QuestType.Equals(questType) && buffName.Equals(CurrentQuest.Target_Code))
		{
			
			PlayQuest();
		}
	}
	
	public static void QuestPlay(DALILYQUEST_TYPE questType, SHOP_BUFF buff)
	{
		if(CurrentQuest == null) return;
		
		if(CurrentQuest.QuestType.Equals(questType) && buff.ToString().Equals(CurrentQuest.Target_Code))
		{
			PlayQuest();
		}
	}
	
	/// <summary>
	/// Counts only when time is at most Value; for example, Value 30 counts a time of 25 but not
	/// 31.
	/// </summary>
	public static void QuestPlay(DALILYQUEST_TYPE questType, float time)
	{
		if(CurrentQuest == null) return;
		
		if(CurrentQuest.QuestType.Equals(questType) && CurrentQuest.Value >= time)
		{
			PlayQuest();
		}
	}
	
	public static void QuestPlay(DALILYQUEST_TYPE questType, ZGTownNPC npc)
	{
		if(CurrentQuest == null) return;
		
		if(CurrentQuest.QuestType.Equals(questType) && CurrentQuest.Target_Code.Equals(npc.NPC_ID))
		{
			
			PlayQuest();
		}
	}
	
	public static void QuestPlay(DALILYQUEST_TYPE questType, string id)
	{
		if(CurrentQuest == null) return;
		
		if(CurrentQuest.QuestType.Equals(questType) && CurrentQuest.Target_Code.Equals(id))
		{
			PlayQuest();
		}
	}
	
	public static void QuestPlayTest()
	{
	}
}

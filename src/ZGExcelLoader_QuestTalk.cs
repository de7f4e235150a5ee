/*
 * Parses NPC dialogue rows from a CSV table, reading one language column, and serves a random line
 * by NPC and talk type. Each row with SEQ of 1 or less starts a new tagDaliyQuestTalk entry. Rows
 * with a higher SEQ add their text to the entry before them, so one entry gathers several
 * alternative lines.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class tagDaliyQuestTalk
{
	public enum TALK_TYPE
	{
		TALK,
		QTARGET,
		QSTART,
		QEND
	}
	
	public TALK_TYPE TYPE;
	
	public List<string> TEXT = new List<string>();
	
	public string NPC = string.Empty;
	
	public string RandomText
	{
		get
		{
			// Picks a random line; the int Range excludes its upper bound, so the index stays
			// below TEXT.Count.
			return TEXT == null ? string.Empty : TEXT[Random.Range(0, TEXT.Count)];
		}
	}
}



public class ZGExcelLoader_DaliyQuestTalk : ZKCSVReader
{
	public List<tagDaliyQuestTalk> _dataList = new List<tagDaliyQuestTalk>();
	
	/// <summary>
	/// Selects the column that SetData reads, so it must be set before the data is loaded; changing
	/// it afterwards leaves parsed text as it is.
	/// </summary>
	public SystemLanguage _systemLanguage = SystemLanguage.Korean;
	
	public override void SetData(List<Dictionary<string,object>> data)
	{
		_dataList.Clear();
        		
		foreach(Dictionary<string,object> saveData in data)
        {
			int Seq = int.Parse(saveData["SEQ"].ToString());
			string langStr = saveData[LanguageKey].ToString();
			// A continuation row must follow its SEQ 1 row, because it is appended to the last
			// entry in the list.
			if(Seq > 1)
			{
				_dataList[_dataList.Count-1].TEXT.Add(langStr);
				continue;
			}
			
			tagDaliyQuestTalk dat = new tagDaliyQuestTalk();
			
			dat.TEXT.Add(langStr);
			
			switch(saveData["TYPE"].ToString().ToUpper())
			{
			case "TALK":		dat.TYPE = tagDaliyQuestTalk.TALK_TYPE.TALK; break;
			case "QTARGET":		dat.TYPE = tagDaliyQuestTalk.TALK_TYPE.QTARGET; break;
			case "QSTART":		dat.TYPE = tagDaliyQuestTalk.TALK_TYPE.QSTART; break;
			case "QEND":		dat.TYPE = tagDaliyQuestTalk.TALK_TYPE.QEND; break;
			}
			
			dat.NPC = saveData["NPC"].ToString();
			
			_dataList.Add(dat);
        }
	}
	
	private string LanguageKey
	{
		get
		{
			switch(_systemLanguage)
			{
			case SystemLanguage.Korean:				return "KOR";
			case SystemLanguage.French:				return "FRA";
			case SystemLanguage.German:				return "GER";
			case SystemLanguage.Italian:			return "ITA";
			case SystemLanguage.Spanish:			return "ESP_S";
			case SystemLanguage.Chinese:			return "CHA_G";
			case SystemLanguage.Estonian:			return "CHA_B";
			case SystemLanguage.Japanese:			return "JPN";
        	case SystemLanguage.Indonesian:	    	return "INA";
        	case SystemLanguage.English:	    	return "ENG";
        	case SystemLanguage.Russian:	    	return "RUS";
        	case SystemLanguage.Portuguese:	    	return "BRA";
			}
			
			// Any language not listed falls back to the Korean column.
			return "KOR";
		}
	}

	/// <summary>
	/// Returns a random line from the first entry that matches both NPC and talkType, or logs an
	/// error and returns an empty string.
	/// </summary>
	public string Find(string NPC, tagDaliyQuestTalk.TALK_TYPE talkType = tagDaliyQuestTalk.TALK_TYPE.TALK)
	{
		for(int i=0; i<_dataList.Count; i++)
		{
			if(_dataList[i].NPC.Equals(NPC) && _dataList[i].TYPE.Equals(talkType))
			{
				return _dataList[i].RandomText;
			}
		}
		
		Debug.LogError("Not found TalkData");
		return string.Empty;
	}
	
	/// <summary>
	/// Checks only TALK entries, so an NPC with nothing but quest lines returns false.
	/// </summary>
	public bool IsInTalk(string NPC)
	{
		for (int i = 0; i < _dataList.Count; i++)
		{
			if (_dataList[i].NPC.Equals(NPC) && _dataList[i].TYPE.Equals(tagDaliyQuestTalk.TALK_TYPE.TALK))
			{
				return true;
			}
		}
		return false;
	}
}

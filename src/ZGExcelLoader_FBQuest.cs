/*
 * Parses quest rows from a CSV table and splits them into two lists by the Dtype column: "D" in
 * any case goes to _dayQuest and anything else to _allQuest.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ZGExcelLoader_FBQuest : ZKCSVReader
{
	public List<ZGFBPopupQuestData> _dayQuest = new List<ZGFBPopupQuestData>();
	public List<ZGFBPopupQuestData> _allQuest = new List<ZGFBPopupQuestData>();
	
	public override void SetData(List<Dictionary<string,object>> data)
	{
		_allQuest.Clear();
		_dayQuest.Clear();

		foreach (Dictionary<string,object> dic in data)
		{
			ZGFBPopupQuestData saveData = new ZGFBPopupQuestData();
			
			saveData.CODE = dic["CODE"].ToString();
			saveData.TITLE = dic["Title"].ToString();
			saveData.QTYPE = dic["Qtype"].ToString();
			saveData.MAX_CNT = int.Parse(dic["Value"].ToString());
			saveData.DTYPE = dic["Dtype"].ToString();
			saveData.REWARD_TYPE = dic["RewardType"].ToString();
			
			// A COIN reward, in any case, is parsed as an int amount; any other reward type keeps
			// the Reward cell as a string in CHARCODE.
			if(saveData.REWARD_TYPE.ToUpper().Equals("COIN"))
			{
				saveData.REWARD = int.Parse(dic["Reward"].ToString());
			}
			else
			{
				saveData.CHARCODE = dic["Reward"].ToString();
			}
			
			if(saveData.DTYPE.ToUpper().Equals("D"))
			{
				_dayQuest.Add(saveData);
			}
			else
			{
				_allQuest.Add(saveData);
			}
		}
	}
}

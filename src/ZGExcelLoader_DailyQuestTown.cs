/*
 * Parses town rows from a CSV table into an ordered list, each entry holding an image name and
 * four float values. Find looks an entry up by its zero-based position, so list order is level
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class tagZGTownDB
{
    public string _imageName = string.Empty;
 
	public float _value_Attack;
    public float _value_Coin;
    public float _value_MonsterHP;
    public float _value_Critical;
}

public class ZGExcelLoader_DailyQuestTown : ZKCSVReader {
    public List<tagZGTownDB> _imageList = new List<tagZGTownDB>();
		
	public override void SetData(List<Dictionary<string,object>> data)
	{
		_imageList.Clear();
		foreach(Dictionary<string,object>dic in data)
		{
			tagZGTownDB saveData = new tagZGTownDB();
			
				// A row with an empty No cell is skipped, which shifts the level index of every
				// later row down by one.
				if(string.IsNullOrEmpty(dic["No"].ToString())) continue;
				
				saveData._imageName = dic["Name"].ToString();
				
				saveData._value_Attack = float.Parse(dic["Value_Attack"].ToString());
				
				saveData._value_Coin = float.Parse(dic["Value_Coin"].ToString());
				
				saveData._value_MonsterHP = float.Parse(dic["Value_MonsterHP"].ToString());
				
				saveData._value_Critical = float.Parse(dic["Value_Critical"].ToString());
				
			_imageList.Add(saveData);
		}
	}
    
	// lv : 0 ~ n
    public tagZGTownDB Find(int lv)
    {
        if (_imageList.Count <= lv || lv < 0)
        {
            Debug.LogError("lv Error");
            return null;
        }

        return _imageList[lv];
    }
}

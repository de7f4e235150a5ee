/*
 * Parses knight rows from a CSV table into ZGExcelData_Knight records, mapping the Attribute and
 * SKILL strings to enums. It also offers lookup by code and a snapshot array. Optional columns
 * left blank keep the record's defaults, and only rows with both No and Code present end up in
 * _DataList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ZGExcelLoader_Knight : ZKCSVReader
{
	public List<ZGExcelData_Knight> _DataList = new List<ZGExcelData_Knight>();
	
	public override void SetData(List<Dictionary<string,object>> data)
	{
		_DataList.Clear();
		
		foreach (Dictionary<string,object> dic in data)
		{
            ZGExcelData_Knight saveData = new ZGExcelData_Knight();
			// No is read first, and a blank No skips the row before anything else is parsed.
			string StrTemp;
	
            StrTemp = dic["No"].ToString();
			
			if(string.IsNullOrEmpty(StrTemp)) continue;
			
			saveData.NAME = dic["Name"].ToString();
			
			saveData.NUMBER = int.Parse(StrTemp);

            saveData.CODE = dic["Code"].ToString();

            saveData.UI_NAME = dic["UI_Name"].ToString();

            saveData.OPTION_1 = dic["Option1"].ToString();

            saveData.OPTION_2 = dic["Option2"].ToString();

			// Blank Attack, Season, TITLE_Y, BOX, SKILL and COIN cells leave the matching field
			// unset instead of being parsed.
			if(!string.IsNullOrEmpty(dic["Attack"].ToString()))
			{
				saveData.ATT = int.Parse(dic["Attack"].ToString());
			}


			if (!string.IsNullOrEmpty(dic["Season"].ToString()))
			{
				saveData.SEASON = int.Parse(dic["Season"].ToString());
			}

			if (!string.IsNullOrEmpty(dic["Attribute"].ToString()))
			{
                // Attribute text outside these cases leaves ATTRIBUTE at its default, and only a
                // blank cell sets NONE explicitly; "Hide" and "Hidden" map to different values.
                switch(dic["Attribute"].ToString())
                {
                    case "Normal":  saveData.ATTRIBUTE = KNIGHT_ATTRIBUTE.NORMAL;  break;

                    case "Default": saveData.ATTRIBUTE = KNIGHT_ATTRIBUTE.DEFAULT; break;

                    case "Hidden":  saveData.ATTRIBUTE = KNIGHT_ATTRIBUTE.HIDDEN;  break;
					
                    case "Pay":	    saveData.ATTRIBUTE = KNIGHT_ATTRIBUTE.PAY;	      break;
					
					case "Hide":	saveData.ATTRIBUTE = KNIGHT_ATTRIBUTE.HIDE;		  break;
					
					case "Limit":	saveData.ATTRIBUTE = KNIGHT_ATTRIBUTE.LIMITED;	  break;
					
					case "Newbie":	saveData.ATTRIBUTE = KNIGHT_ATTRIBUTE.NEWBIE;	  break;
                }
			}
			else
			{
                saveData.ATTRIBUTE = KNIGHT_ATTRIBUTE.NONE;
			}
			
			if(!string.IsNullOrEmpty(dic["TITLE_Y"].ToString()))
			{
                saveData.LEVELUP_Y_OFFSET = float.Parse(dic["TITLE_Y"].ToString());
			}

            if (!string.IsNullOrEmpty(dic["BOX"].ToString()))
            {
                saveData.BOX = dic["BOX"].ToString();
            }
			
			string skillStr = dic["SKILL"].ToString();
			if(!string.IsNullOrEmpty(skillStr))
			{
				// The SKILL text must match one of these names exactly; an unknown name leaves
				// SKILL unchanged.
				switch(skillStr)
				{
                case "NONE":            		saveData.SKILL = KNIGHT_SKILL.NONE;				    break;
                case "BOSS_COIN_DOUBLE": 			saveData.SKILL = KNIGHT_SKILL.BOSS_COIN_DOUBLE;	    break;
                case "IMMUNITY_TRAP": 				saveData.SKILL = KNIGHT_SKILL.IMMUNITY_TRAP;       break;
                case "CRITICAL":               		saveData.SKILL = KNIGHT_SKILL.CRITICAL;             break;	
                case "CRITICAL40":              	saveData.SKILL = KNIGHT_SKILL.CRITICAL40;           break;
				case "GETCOIN_50":					saveData.SKILL = KNIGHT_SKILL.GETCOIN_50;			break;
				case "IMMUNITY_DEVIL":				saveData.SKILL = KNIGHT_SKILL.IMMUNITY_DEVIL;		break;
				case "NOT_MIMIC":					saveData.SKILL = KNIGHT_SKILL.NOT_MIMIC;			break;
				case "WEAPON_15":					saveData.SKILL = KNIGHT_SKILL.WEAPON_15;			break;
				case "WEAPON_10":					saveData.SKILL = KNIGHT_SKILL.WEAPON_10;			break;
				case "WEAPON_5":					saveData.SKILL = KNIGHT_SKILL.WEAPON_5;				break;
				case "BOSS_COIN_X_3":				saveData.SKILL = KNIGHT_SKILL.BOSS_COIN_X_3;		break;
				case "MISSILE":						saveData.SKILL = KNIGHT_SKILL.MISSILE;				break;
				case "HIT_COIN_DOUBLE":				saveData.SKILL = KNIGHT_SKILL.HIT_COIN_DOUBLE;		break;
				case "WEAPON":                      saveData.SKILL = KNIGHT_SKILL.WEAPON;               break;
				case "BUFF_ANGEL":                  saveData.SKILL = KNIGHT_SKILL.BUFF_ANGEL;           break;
				case "BOSS_ONEKILL":                saveData.SKILL = KNIGHT_SKILL.BOSS_ONEKILL;         break;
				case "BUFF_ATTACK":                 saveData.SKILL = KNIGHT_SKILL.BUFF_ATTACK;          break;
				case "BUFF_COIN":                   saveData.SKILL = KNIGHT_SKILL.BUFF_COIN;            break;
				case "BUFF_ONEPUNCH":               saveData.SKILL = KNIGHT_SKILL.BUFF_ONEPUNCH;        break;
				case "BUFF_SHIELD":                 saveData.SKILL = KNIGHT_SKILL.BUFF_SHIELD;          break;
				case "IMMUNITY_DOWN":               saveData.SKILL = KNIGHT_SKILL.IMMUNITY_DOWN;        break;
				case "IMMUNITY_REVERSE":            saveData.SKILL = KNIGHT_SKILL.IMMUNITY_REVERSE;     break;
				case "IMMUNITY_WEEK":               saveData.SKILL = KNIGHT_SKILL.IMMUNITY_WEEK;        break;
				case "MAGIC":                       saveData.SKILL = KNIGHT_SKILL.MAGIC;
				break;
				}
			}
			
			string coinStr = dic["COIN"].ToString();
			if(!string.IsNullOrEmpty(coinStr))
			{
				saveData.COIN = int.Parse(coinStr);
			}
			
			string cashStr = dic["CASH"].ToString();
			// The literal "N" leaves CASH unset, and any other text, including an empty cell, is
			// stored.
			if (cashStr.Equals("N") == false)
			{
				saveData.CASH = cashStr;
			}
		
			saveData.SALE = dic["SALE"].ToString();

			saveData.EFFECT = dic["Effect"].ToString(); 

			// Increase and Grade are parsed as float and truncated, so "2.7" becomes 2; unlike the
			// optional columns, these cells must not be blank.
			saveData.INCREASE = (int)float.Parse(dic["Increase"].ToString());

            saveData.GRADE = (int)float.Parse(dic["Grade"].ToString());

			// A row with an empty Code is fully parsed but not added.
			if(!string.IsNullOrEmpty(saveData.CODE))
			{
            	_DataList.Add(saveData);
			}
		}
	}
	
	/// <summary>
	/// Linear search by exact Code; a miss is logged through ZGLog and returns null.
	/// </summary>
	public ZGExcelData_Knight Find(string CODE)
	{
		for(int i=0; i<_DataList.Count; i++)
		{
			if(_DataList[i].CODE.Equals(CODE))
			{
				return _DataList[i];
			}
		}
		
		string msg;
		msg = ZGLog.Msg("[can not find the target] ", "ZGExcelData_Knight => ", CODE);
		ZGLog.LogError(msg);

		return null;
	}
	
	/// <summary>
	/// Returns a new array on each call, so callers cannot add or remove list entries through it.
	/// </summary>
	public ZGExcelData_Knight[] GetArray()
	{
		return _DataList.ToArray();
	}
}

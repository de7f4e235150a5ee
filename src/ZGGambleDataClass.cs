/*
 * Downloads gamble tables from the game server and draws a character code from them by weighted
 * random choice. LoadData must finish before NomralGamble or PrimiumGamble can return a code.
 * LoadData empties both tables, fetches JSON, and SetData groups characters under their grade with
 * every rate kept ObscuredInt-encrypted. SelectCharacter then rolls twice: first for a grade
 * weighted by grade rates, then for a character within that grade weighted by character rates.
 * Grade order comes from the key lists, not from dictionary enumeration.
 */
using Boomlagoon.JSON;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZGGambleDataClass
{
	private class ZGGambleServerData_Grade
	{
		public List<ZGGambleServerData_CHAR> _characterList = new List<ZGGambleServerData_CHAR>();

		private int _rate;

		public int RATE
		{
			get
			{
				// A backing value of 0 means never set, so it is replaced by Encrypt(0) and an
				// unset rate decrypts to 0.
				if (this._rate == 0)
				{
					this._rate = ObscuredInt.Encrypt(0);
				}
				return ObscuredInt.Decrypt(this._rate);
			}
			set
			{
				this._rate = ObscuredInt.Encrypt(value);
			}
		}
	}

	private class ZGGambleServerData_CHAR
	{
		public string CODE = string.Empty;

		private int _rate;

		public int RATE
		{
			get
			{
				if (this._rate == 0)
				{
					this._rate = ObscuredInt.Encrypt(0);
				}
				return ObscuredInt.Decrypt(this._rate);
			}
			set
			{
				this._rate = ObscuredInt.Encrypt(value);
			}
		}
	}

	/// <summary>
	/// Static, so all instances share it. It becomes true after a LoadData reply without error,
	/// even if the body does not parse, and false after a failed one.
	/// </summary>
	public static bool _isLoadServerData;

	private Dictionary<string, ZGGambleServerData_Grade> NormalData = new Dictionary<string, ZGGambleServerData_Grade>();

	private Dictionary<string, ZGGambleServerData_Grade> PremiumData = new Dictionary<string, ZGGambleServerData_Grade>();

	private List<string> _normalGradeKeyList = new List<string>();

	private List<string> _premiumGradeKeyList = new List<string>();

	public IEnumerator LoadData()
	{
		// Because the tables are cleared first, both gambles return an empty string while the
		// request is pending.
		this.NormalData.Clear();
		this.PremiumData.Clear();
		this._normalGradeKeyList.Clear();
		this._premiumGradeKeyList.Clear();
		WWWForm form = new WWWForm();
		string php = "Gamble/GetGambleData.php";
		string url = ZGWWW.GAME_SERVER(ZGDBInfoDataClass.GetData("php_path"), php);
		WWW w = new WWW(url, form);
		yield return w;
		if (string.IsNullOrEmpty(w.error))
		{
			_isLoadServerData = true;
			JSONObject jsonObj = JSONObject.Parse(w.text);
			if (jsonObj != null)
			{
				this.SetData(ref this.NormalData, ref this._normalGradeKeyList, jsonObj.GetArray("GRADE_N"), jsonObj.GetArray("CHAR_N"));
				this.SetData(ref this.PremiumData, ref this._premiumGradeKeyList, jsonObj.GetArray("GRADE_P"), jsonObj.GetArray("CHAR_P"));
			}
		}
		else
		{
			_isLoadServerData = false;
			Debug.LogError(w.error);
		}
	}

	/// <summary>
	/// Posts the type field. On a reply without error it passes feedCoin, cast to int, to next; on
	/// error it only logs, and next is not called.
	/// </summary>
	public IEnumerator FeedBackCoin(string type, Action<int> next)
	{
		WWWForm form = new WWWForm();
		form.AddField("type", type);
		string php = "Gamble/FeedBackCoin.php";
		string url = ZGWWW.GAME_SERVER(ZGDBInfoDataClass.GetData("php_path"), php);
		WWW w = new WWW(url, form);
		yield return w;
		if (string.IsNullOrEmpty(w.error))
		{
			JSONObject jsonObj = JSONObject.Parse(w.text);
			if (next != null && jsonObj != null)
			{
				next((int)jsonObj.GetNumber("feedCoin"));
			}
		}
		else
		{
			Debug.LogError(w.error);
		}
	}

	/// <summary>
	/// For each grade row, adds every character whose grade matches. A grade entry is created on
	/// its first matching character, takes that grade row's rate, and has its key appended to
	/// keyList in GRADE order. Grades with no matching character are never added. A repeated grade
	/// row adds its characters again to the existing entry, and its rate is ignored.
	/// </summary>
	private void SetData(ref Dictionary<string, ZGGambleServerData_Grade> target, ref List<string> keyList, JSONArray GRADE, JSONArray CHAR)
	{
		for (int i = 0; i < GRADE.Length; i++)
		{
			JSONObject GRADE_DATA = GRADE[i].Obj;
			for (int j = 0; j < CHAR.Length; j++)
			{
				JSONObject CHAR_DATA = CHAR[j].Obj;
				string grade = GRADE_DATA.GetString("grade");
				string charGrade = CHAR_DATA.GetString("grade");
				if (grade.Equals(charGrade))
				{
					ZGGambleServerData_CHAR CHAR_INFO = new ZGGambleServerData_CHAR();
					CHAR_INFO.CODE = CHAR_DATA.GetString("character_id");
					CHAR_INFO.RATE = (int)CHAR_DATA.GetNumber("rate");
					if (target.ContainsKey(grade))
					{
						target[grade]._characterList.Add(CHAR_INFO);
					}
					else
					{
						ZGGambleServerData_Grade GRADE_INFO = new ZGGambleServerData_Grade();
						GRADE_INFO._characterList.Add(CHAR_INFO);
						GRADE_INFO.RATE = (int)GRADE_DATA.GetNumber("rate");
						target.Add(grade, GRADE_INFO);
						keyList.Add(grade);
					}
				}
			}
		}
	}

	public string NomralGamble()
	{
		return this.SelectCharacter(this.NormalData, this._normalGradeKeyList);
	}

	public string PrimiumGamble()
	{
		return this.SelectCharacter(this.PremiumData, this._premiumGradeKeyList);
	}

	/// <summary>
	/// The first pass sums the grade rates. The roll falls below that sum, and the first grade
	/// whose running total exceeds the roll wins. Example: grades A at 70 and B at 30 sum to 100; a
	/// roll of 75 passes A at 70 and stops at B with 100. The same cumulative walk then picks a
	/// character inside that grade. If no grade is loaded, the result is an empty string.
	/// </summary>
	private string SelectCharacter(Dictionary<string, ZGGambleServerData_Grade> target, List<string> gradeList)
	{
		int maxRate = 0;
		ZGGambleServerData_Grade info = null;
		for (int i = 0; i < gradeList.Count; i++)
		{
			string key = gradeList[i];
			if (target.TryGetValue(key, out info))
			{
				maxRate += info.RATE;
			}
		}
		int randomNumber = UnityEngine.Random.Range(0, maxRate);
		int separator = 0;
		List<ZGGambleServerData_CHAR> characterList = null;
		for (int i = 0; i < gradeList.Count; i++)
		{
			string key = gradeList[i];
			if (target.TryGetValue(key, out info))
			{
				separator += info.RATE;
				if (separator > randomNumber)
				{
					characterList = info._characterList;
					break;
				}
			}
		}
		if (characterList != null)
		{
			maxRate = 0;
			for (int i = 0; i < characterList.Count; i++)
			{
				maxRate += characterList[i].RATE;
			}
			randomNumber = UnityEngine.Random.Range(0, maxRate);
			separator = 0;
			for (int i = 0; i < characterList.Count; i++)
			{
				separator += characterList[i].RATE;
				if (separator > randomNumber)
				{
					return characterList[i].CODE;
				}
			}
		}
		return string.Empty;
	}
}

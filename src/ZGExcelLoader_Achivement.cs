/*
 * Turns parsed CSV rows into achievement records and looks them up by code. SetData rebuilds
 * _DataList from scratch. It maps the Type text to ACHIVEMENT_TYPE and stores rewards in
 * ObscuredInt-encrypted form. Rows that continue a sequence are folded into the previous record as
 * further tiers. Rows with an empty No or an empty Code are never added.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;

public class ZGExcelLoader_Achivement : ZKCSVReader
{
	public List<ZGExcelData_Achivement> _DataList = new List<ZGExcelData_Achivement>();

	public override void SetData(List<Dictionary<string, object>> data)
	{
		this._DataList.Clear();
		foreach (Dictionary<string, object> hash in data)
		{
			string strTemp = hash["No"].ToString();
			if (!string.IsNullOrEmpty(strTemp))
			{
				ZGExcelData_Achivement d = new ZGExcelData_Achivement();
				d.NAME = hash["Name"].ToString();
				d.NUMBER = int.Parse(strTemp);
				d.CODE = hash["Code"].ToString();
				// Empty or unlisted Type text leaves TYPE at its default.
				if (!string.IsNullOrEmpty(hash["Type"].ToString()))
				{
					switch (hash["Type"].ToString())
					{
					case "Kill":
						d.TYPE = ACHIVEMENT_TYPE.KILL;
						break;
					case "Take":
						d.TYPE = ACHIVEMENT_TYPE.TAKE;
						break;
					case "Arrival":
						d.TYPE = ACHIVEMENT_TYPE.ARRIVAL;
						break;
					case "Gamble":
						d.TYPE = ACHIVEMENT_TYPE.GAMBLE;
						break;
					case "Login":
						d.TYPE = ACHIVEMENT_TYPE.LOGIN;
						break;
					case "CTake":
						d.TYPE = ACHIVEMENT_TYPE.COIN;
						break;
					case "Upgrade":
						d.TYPE = ACHIVEMENT_TYPE.UPGRADE;
						break;
					case "Fail":
						d.TYPE = ACHIVEMENT_TYPE.FAIL;
						break;
					case "AD":
						d.TYPE = ACHIVEMENT_TYPE.AD;
						break;
					case "Buy":
						d.TYPE = ACHIVEMENT_TYPE.BUY;
						break;
					}
				}
				d.TARGET_ID = hash["Target_ID"].ToString();
				int COUNT = 0;
				int REWARD = 0;
				string TEXT = string.Empty;
				if (!string.IsNullOrEmpty(hash["Count"].ToString()))
				{
					COUNT = int.Parse(hash["Count"].ToString());
				}
				if (!string.IsNullOrEmpty(hash["Reward"].ToString()))
				{
					// A non-empty reward is stored as its ObscuredInt-encrypted value, so readers
					// must decrypt it.
					REWARD = ObscuredInt.Encrypt(int.Parse(hash["Reward"].ToString()));
				}
				TEXT = hash["Text"].ToString();
				if (!string.IsNullOrEmpty(d.CODE))
				{
					int seq = 0;
					if (!string.IsNullOrEmpty(hash["Seq"].ToString()))
					{
						seq = int.Parse(hash["Seq"].ToString());
					}
					// A Seq above 1 appends this row's count, reward and text to the last record
					// added and drops the row's other columns, so tier rows must directly follow
					// their Seq 1 row. Example: A with Seq 1 and Count 10, then A with Seq 2 and
					// Count 50, give one record with COUNT [10, 50]. If the list is still empty,
					// indexing Count - 1 throws.
					if (seq > 1)
					{
						this._DataList[this._DataList.Count - 1].COUNT.Add(COUNT);
						this._DataList[this._DataList.Count - 1].REWARD.Add(REWARD);
						this._DataList[this._DataList.Count - 1].TEXT.Add(TEXT);
					}
					else
					{
						d.COUNT.Add(COUNT);
						d.REWARD.Add(REWARD);
						d.TEXT.Add(TEXT);
						this._DataList.Add(d);
					}
				}
			}
		}
	}

	/// <summary>
	/// Linear search that returns the first exact code match; on a miss it logs an error and
	/// returns null.
	/// </summary>
	public ZGExcelData_Achivement Find(string CODE)
	{
		for (int i = 0; i < this._DataList.Count; i++)
		{
			if (this._DataList[i].CODE.Equals(CODE))
			{
				return this._DataList[i];
			}
		}
		string msg = ZGLog.Msg(new string[]
		{
			"[can not find the target] ",
			"ZGExcelData_Achivement => ",
			CODE
		});
		ZGLog.LogError(msg);
		return null;
	}

	public ZGExcelData_Achivement[] GetAchivementsList()
	{
		return this._DataList.ToArray();
	}
}

/*
 * Rebuilds _DataList of block records from parsed CSV rows and looks them up by code. A row is
 * kept only when its No, stage and Code cells are all non-empty. Find does a linear search and, on
 * a miss, logs an error and returns null.
 */
using System;
using System.Collections.Generic;

public class ZGExcelLoader_Block : ZKCSVReader
{
	public List<ZGExcelData_Block> _DataList = new List<ZGExcelData_Block>();

	public override void SetData(List<Dictionary<string, object>> data)
	{
		this._DataList.Clear();
		foreach (Dictionary<string, object> hash in data)
		{
			string strTemp = hash["No"].ToString();
			if (!string.IsNullOrEmpty(strTemp))
			{
				string strStage = hash["stage"].ToString();
				if (!string.IsNullOrEmpty(strStage))
				{
					ZGExcelData_Block d = new ZGExcelData_Block();
					d.NAME = hash["Name"].ToString();
					d.NUMBER = int.Parse(strTemp);
					d.CODE = hash["Code"].ToString();
					d.STAGE = int.Parse(strStage);
					// No and stage are parsed before this check, so a non-numeric value throws
					// even on a row whose code is empty.
					if (!string.IsNullOrEmpty(d.CODE))
					{
						this._DataList.Add(d);
					}
				}
			}
		}
	}

	public ZGExcelData_Block Find(string CODE)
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
			"ZGExcelData_Block => ",
			CODE
		});
		ZGLog.LogError(msg);
		return null;
	}
}

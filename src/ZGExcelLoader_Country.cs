/*
 * Rebuilds _dataList of country records from parsed CSV rows and serves them by code or as an
 * array. Rows with an empty No are skipped, and every other row is kept, even one with an empty
 * Code. Find returns the first record whose code matches exactly, or logs an error and returns
 * null.
 */
using System;
using System.Collections.Generic;

public class ZGExcelLoader_Country : ZKCSVReader
{
	public List<ZGExcelData_Country> _dataList = new List<ZGExcelData_Country>();

	public override void SetData(List<Dictionary<string, object>> data)
	{
		this._dataList.Clear();
		foreach (Dictionary<string, object> hash in data)
		{
			ZGExcelData_Country d = new ZGExcelData_Country();
			if (!string.IsNullOrEmpty(hash["No"].ToString()))
			{
				d.NUMBER = int.Parse(hash["No"].ToString());
			}
			else
			{
				continue;
			}
			if (!string.IsNullOrEmpty(hash["Open"].ToString()))
			{
				// Open reads as true only for 1. Any other number gives false, and an empty cell
				// leaves _open as initialized.
				d._open = int.Parse(hash["Open"].ToString()) == 1;
			}
			d.CODE = hash["Code"].ToString();
			d.NAME = hash["Name"].ToString();
			this._dataList.Add(d);
		}
	}

	public ZGExcelData_Country Find(string CODE)
	{
		for (int i = 0; i < this._dataList.Count; i++)
		{
			if (this._dataList[i].CODE.Equals(CODE))
			{
				return this._dataList[i];
			}
		}
		string msg = ZGLog.Msg(new string[]
		{
			"[can not find the target] ",
			"ZGExcelData_Country => ",
			CODE
		});
		ZGLog.LogError(msg);
		return null;
	}

	public ZGExcelData_Country[] GetCountryList()
	{
		// ToArray copies into a new array, so changing the array leaves _dataList as it was.
		return this._dataList.ToArray();
	}
}

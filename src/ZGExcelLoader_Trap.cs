/*
 * Builds trap records from rows, logging an error for each missing stage, type, start time or end
 * time. A record is still kept whenever its Code is non-empty, even if fields are missing. Find
 * looks records up by code, and GetTrapGroups returns all records as an array copy.
 */
using System.Collections.Generic;


public class ZGExcelLoader_Trap : ZKCSVReader
{
	public List<ZGExcelData_Trap> _DataList = new List<ZGExcelData_Trap> ();
	
	override public void SetData (List <Dictionary <string, object>> data)
	{
		_DataList.Clear ();
		foreach (Dictionary<string, object> dict in data) {
			//0. 번호
			string no = dict["No"].ToString ();
			if (string.IsNullOrEmpty (no)) {
				continue;
			}
			ZGExcelData_Trap unit = new ZGExcelData_Trap();
			
			//1. 이름
			unit.NAME = dict ["Name"].ToString ();
			//2. 번호
			unit.NUMBER = int.Parse(no);
			
			//3. 코드
			unit.CODE = dict ["Code"].ToString ();
			
			//4. 단계
			string stage = dict ["stage"].ToString ();
			// A missing stage is only logged, so the record keeps its default STAGE and is still
			// added.
			if (!string.IsNullOrEmpty (stage))
				unit.STAGE = int.Parse (stage);
            else
                ZGLog.LogError(ZGLog.Msg("TRAP : ", no, " ", unit.NAME, " ", unit.CODE, "Stage Is null"));

            string type = dict["Type"].ToString();
            if (!string.IsNullOrEmpty(type))
            {
                // Only "PIKE" and "FIRE" are recognised; any other non-empty value leaves TYPE
                // unset and logs nothing.
                switch (type)
                {
                    case "PIKE": unit.TYPE = TRAP_TYPE.PIKE; break;
                    case "FIRE": unit.TYPE = TRAP_TYPE.FIRE; break;
                }

            }
            else
                ZGLog.LogError(ZGLog.Msg("TRAP : ", no, " ", unit.NAME, " ", unit.CODE, "Type Is null"));
			
            string stime = dict["StartTime"].ToString();
            // StartTime and EndTime are parsed as floats; non-numeric text throws and stops the
            // load.
            if (!string.IsNullOrEmpty(stime))
                unit.STIME =float.Parse(stime);
            else
                ZGLog.LogError(ZGLog.Msg("TRAP : ", no, " ", unit.NAME, " ", unit.CODE, "StartTime Is null"));

            string etime = dict["EndTime"].ToString();
            if (!string.IsNullOrEmpty(etime))
                unit.ETIME = float.Parse(etime);
            else
                ZGLog.LogError(ZGLog.Msg("TRAP : ", no, " ", unit.NAME, " ", unit.CODE, "EndTime Is null"));

			if (!string.IsNullOrEmpty (unit.CODE)) {
				_DataList.Add (unit);
			}
		}
	}
	
	/// <summary>
	/// Returns the first record with an exactly matching CODE, or logs an error and returns null.
	/// </summary>
	public ZGExcelData_Trap Find(string CODE)
	{
		for(int i=0; i<_DataList.Count; i++)
		{
			if (_DataList[i].CODE.Equals(CODE))
				return _DataList[i];
		}
		
		string message = ZGLog.Msg("[can not find the target] ", "ZGExcelData_Trap => ", CODE);
		ZGLog.LogError(message);
		
		return null;
	}
	
	
	public ZGExcelData_Trap [] GetTrapGroups()
	{
		// Returns a copy, so changes to the array do not affect _DataList, though the records
		// themselves are shared.
		return _DataList.ToArray ();
	}
	
}

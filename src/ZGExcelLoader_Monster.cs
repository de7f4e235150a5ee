/*
 * Builds monster, boss and attacker records from spreadsheet rows and answers lookups by code and
 * by stage. SetData keeps rows in input order and drops those with an empty No or Code.
 * GetMonsterGroup and GetAttackerGroup stop at the first record whose stage is above the requested
 * one, so their results depend on the rows being sorted by stage. Both fill one shared buffer,
 * clearing it on each call, and return an array copy of it.
 */
using System.Collections.Generic;

/*

###몬스터, 보스, 어택커 (ZGExcelLoader_Monster)

-번호
-코드
-단계
-체력
-몬스터형 (몬스터, 보스, 어택커 화살, 어택커 얼음, 어택커 숨겨진 어택커)
-언제등장하나
-그룹,팩
-체력표시출력 높이 x
-체력표시출력 높이 y
-등장 조절 인터발 (초)
-지급하는 돈
*/
public class ZGExcelLoader_Monster : ZKCSVReader
{
	/// <summary>
	/// All loaded records in row order; SetData replaces the contents on each load.
	/// </summary>
	public List<ZGExcelData_Monster> _DataList = new List<ZGExcelData_Monster> ();
	/// <summary>
	/// Scratch list reused by the group queries; callers get ToArray copies, so later calls do not
	/// change arrays already returned.
	/// </summary>
	private List<ZGExcelData_Monster> _returnDataList = new List<ZGExcelData_Monster> ();
	
	override public void SetData (List <Dictionary <string, object>> data)
	{
		_DataList.Clear ();
		foreach (Dictionary<string, object> dict in data) {
			//0. 번호
			string no = dict["No"].ToString ();
			if (string.IsNullOrEmpty (no)) {
				continue;
			}
			ZGExcelData_Monster unit = new ZGExcelData_Monster();

			//1. 이름
			unit.NAME = dict ["Name"].ToString ();
			//2. 번호
			unit.NUMBER = int.Parse (no);

			//3. 코드
			unit.CODE = dict ["Code"].ToString ();
			
			//4. 단계
			string stage = dict ["stage"].ToString ();
			if (!string.IsNullOrEmpty (stage))
				unit.STAGE = int.Parse (stage);
			
			//5. 체력
			string hp = dict ["Health"].ToString ();
			if (!string.IsNullOrEmpty (hp))
				unit.HP = (int)float.Parse (hp);

			//6. 언제등장하나
			string appear = dict ["Appear"].ToString ();
			if (!string.IsNullOrEmpty (appear))
				unit.APPEAR = int.Parse(appear);

			//7. 그룹
			unit.DIVSION = dict ["Division"].ToString ();

			//8. 체력 x좌표
			string hpx = dict ["HpPos_X"].ToString ();
			if (!string.IsNullOrEmpty (hpx))
				unit.HP_Offset_X = float.Parse(hpx);

			//9. 체력 y좌표
			string hpy = dict ["HpPos_Y"].ToString ();
			if (!string.IsNullOrEmpty (hpy))
				unit.HP_Offset_Y = float.Parse (hpy);

			//11. 인터발 (초) 
			string interval = dict ["Interval(sec)"].ToString ();
			if (!string.IsNullOrEmpty (interval))
				unit.INTERVAL_SEC = float.Parse(interval);



			//12. 금액
			string coin = dict ["Gold"].ToString ();
			if (!string.IsNullOrEmpty (coin))
				unit.COIN = (int)float.Parse (coin);

			//13. 몬스터형
			switch (dict ["Type"].ToString ()) {
			case "Monster": unit.TYPE = OBJECT_TYPE.MONSTER; break;
			case "Boss": unit.TYPE = OBJECT_TYPE.BOSS; break;
			case "ATTACKER_ARROW": unit.TYPE = OBJECT_TYPE.ATTACKER_ARROW; break;
			case "ATTACKER_ICE": unit.TYPE = OBJECT_TYPE.ATTACKER_ICE; break;
			case "ATTACKER_HIDE": unit.TYPE = OBJECT_TYPE.ATTACKER_HIDE; break;
            case "ATTACKER_REVERSE": unit.TYPE = OBJECT_TYPE.ATTACKER_REVERSE; break;
			}

			if (!string.IsNullOrEmpty (unit.CODE)) {
				_DataList.Add (unit);
			}
		}
	}

	/// <summary>
	/// Returns the first record whose CODE matches exactly; when none matches it logs an error and
	/// returns null.
	/// </summary>
	public ZGExcelData_Monster Find(string CODE)
	{
		for(int i=0; i<_DataList.Count; i++)
		{
			if (_DataList[i].CODE.Equals(CODE))
				return _DataList[i];
		}

		string message = ZGLog.Msg("[can not find the target] ", "ZGExcelData_Monster => ", CODE);
		ZGLog.LogError(message);
		
		return null;
	}
	
	
	/// <summary>
	/// Example: with stages 1, 1, 2, 2, 3 in order and stage 2 requested, both stage-2 monsters are
	/// collected and the scan returns on reaching the stage-3 row.
	/// </summary>
	public ZGExcelData_Monster [] GetMonsterGroup(int stage)
	{
		_returnDataList.Clear();
		for(int i=0; i<_DataList.Count; i++)
		{
			if (_DataList[i].TYPE == OBJECT_TYPE.MONSTER && _DataList[i].STAGE == stage) {
				_returnDataList.Add (_DataList[i]);
			}
			// This check runs after the add, so a record is tested against the stage limit only
			// after the match test.
			if (_DataList[i].STAGE > stage)
				return _returnDataList.ToArray();
		}
		
		return _returnDataList.ToArray();
	}
    
    /// <summary>
    /// Scans every record without stopping early and returns the first boss for the stage; a miss
    /// is logged as a plain message and yields null.
    /// </summary>
    public ZGExcelData_Monster GetBoss(int stage)
    {
        for (int i = 0; i < _DataList.Count; i++)
        {
            if (_DataList[i].TYPE == OBJECT_TYPE.BOSS && _DataList[i].STAGE == stage)
            {
                return _DataList[i];
            }
        }

        ZGLog.Log(ZGLog.Msg("Could Not Found Boss Data, Stage => ", stage.ToString()));

        return null;
    }

	/// <summary>
	/// Collects the four attacker types for the stage, stopping at the first record of a later
	/// stage.
	/// </summary>
	public ZGExcelData_Monster [] GetAttackerGroup(int stage)
	{
		_returnDataList.Clear();
		for(int i=0; i<_DataList.Count; i++)
		{
			if (_DataList[i].STAGE == stage) 
			{
				if (
					_DataList[i].TYPE == OBJECT_TYPE.ATTACKER_ARROW ||
					_DataList[i].TYPE == OBJECT_TYPE.ATTACKER_ICE ||
					_DataList[i].TYPE == OBJECT_TYPE.ATTACKER_HIDE ||
                    _DataList[i].TYPE == OBJECT_TYPE.ATTACKER_REVERSE
					) 
				{
						_returnDataList.Add (_DataList[i]);
				}
			}
			else if (_DataList[i].STAGE > stage)
				return _returnDataList.ToArray();
		}
		
		return _returnDataList.ToArray();
	}

}

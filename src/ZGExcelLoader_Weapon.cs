/*
 * Builds weapon records from rows and keeps those with a non-empty No and Code. Find looks a
 * record up by code. NEXT_CODE is stored as read, and nothing here checks that it names another
 * loaded row.
 */
using System.Collections.Generic;

/*
무기능력치
-번호
-코드
-다음단계-코드
-공격력
-필요돈
-필요돈(연타 2초 완충될 때까지)
-강화확률
-진화될 확률
*/
public class ZGExcelLoader_Weapon : ZKCSVReader
{
	public List<ZGExcelData_Weapon> _DataList = new List<ZGExcelData_Weapon> ();
	
	override public void SetData (List <Dictionary <string, object>> data)
	{
		_DataList.Clear ();
		foreach (Dictionary<string, object> dict in data) {
			//0. 번호
			string no = dict["No"].ToString ();
			if (string.IsNullOrEmpty (no)) {
				continue;
			}
			ZGExcelData_Weapon unit = new ZGExcelData_Weapon();
			
			//1. 이름
			unit.NAME = dict ["Name"].ToString ();
			//2. 번호
			unit.NUMBER = int.Parse(no);
			
			//3. 코드
			unit.CODE = dict ["Code"].ToString ();
			
			//4. 다음 코드
			unit.NEXT_CODE = dict ["NextCode"].ToString ();
			
			
			//5. 공격력
			string damage = dict ["Damage"].ToString ();
			if (!string.IsNullOrEmpty (damage))
				unit.DAMAGE = unit.ExcelDamage = int.Parse (damage);
		
		    string money1 = dict["Money1"].ToString();
            if (!string.IsNullOrEmpty(money1))
                unit.MONEY1 = int.Parse(money1);

            string money2 = dict["Money2"].ToString();
            if (!string.IsNullOrEmpty(money2))
                unit.MONEY2 = int.Parse(money2);

            // Enchant feeds UPGRADE_PERCENT and Revolution feeds EVOLVE_PERCENT. Both use
            // int.Parse, so a decimal such as "12.5" throws.
            string enchant = dict["Enchant"].ToString();
			if (!string.IsNullOrEmpty(enchant))
				unit.UPGRADE_PERCENT = int.Parse(enchant);

            string revolution = dict ["Revolution"].ToString ();
            if (!string.IsNullOrEmpty(revolution))
                unit.EVOLVE_PERCENT = int.Parse(revolution);
		
			if (!string.IsNullOrEmpty (unit.CODE)) {
				_DataList.Add (unit);
			}
		}
	}
	
	/// <summary>
	/// Exact, case-sensitive match on CODE; a miss logs an error and returns null.
	/// </summary>
	public ZGExcelData_Weapon Find(string CODE)
	{
		for(int i=0; i<_DataList.Count; i++)
		{
			if (_DataList[i].CODE.Equals(CODE))
				return _DataList[i];
		}
		
		string message = ZGLog.Msg("[can not find the target] ", "ZGExcelData_Weapon => ", CODE);
		ZGLog.LogError(message);
		
		return null;
	}
	
	
}

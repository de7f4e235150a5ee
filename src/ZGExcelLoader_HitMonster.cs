/*
 * Adds a lookup that returns the first monster row whose APPEAR equals the argument, or null.
 */
using UnityEngine;

public class ZGExcelLoader_HitMonster : ZGExcelLoader_Monster
{
	public ZGExcelData_Monster GetHitMonster(int Appear)
	{
		for(int i=0; i<_DataList.Count; i++)
		{
			if(_DataList[i].APPEAR == Appear)
			{
				return _DataList[i];
			}
		}
		
		return null;
	}
}

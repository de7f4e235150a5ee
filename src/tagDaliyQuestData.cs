/*
 * Serializable daily-quest record. Copy writes every field of this instance into dest, so the
 * argument is the target, not the source. Init resets every field to empty strings, zeros and
 * KILL. Both cover all ten fields, so a new field must be added to each.
 */
using System;

[Serializable]
public class tagDaliyQuestData
{
	public string Code = string.Empty;

	public int Priority;

	public DALILYQUEST_TYPE QuestType;

	public string NPC_ID = string.Empty;

	public int Weapon_Min;

	public int Weapon_Max;

	public string Target_Code = string.Empty;

	public int Value;

	public int Indemnify;

	public string TEXT_ID = string.Empty;

	public void Copy(tagDaliyQuestData dest)
	{
		dest.Code = this.Code;
		dest.Priority = this.Priority;
		dest.QuestType = this.QuestType;
		dest.NPC_ID = this.NPC_ID;
		dest.Weapon_Min = this.Weapon_Min;
		dest.Weapon_Max = this.Weapon_Max;
		dest.Target_Code = this.Target_Code;
		dest.Value = this.Value;
		dest.Indemnify = this.Indemnify;
		dest.TEXT_ID = this.TEXT_ID;
	}

	public void Init()
	{
		this.Code = string.Empty;
		this.Priority = 0;
		this.QuestType = DALILYQUEST_TYPE.KILL;
		this.NPC_ID = string.Empty;
		this.Weapon_Min = 0;
		this.Weapon_Max = 0;
		this.Target_Code = string.Empty;
		this.Value = 0;
		this.Indemnify = 0;
		this.TEXT_ID = string.Empty;
	}
}

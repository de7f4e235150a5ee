/*
 * Defines row records for spreadsheet tables: a base holding NUMBER, CODE and NAME, plus one
 * subclass per table for monsters, weapons, knights, sounds, blocks, traps, achievements and
 * countries. Each subclass has a Copy(dest) that first calls the base Copy and then assigns its
 * own fields onto dest, so an existing instance is overwritten in place. Weapon damage and knight
 * level exist only in ObscuredInt-encoded form and are read back through properties.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
#region ZGExcelDataBase
// 엑셀 데이타의 베이스가 되는 클레스
[System.Serializable]
public class ZGExcelDataBase
{
    // 데이타와 실제 리소스를 매칭시키기 위해서 존재 
    public int NUMBER;
    public string CODE = string.Empty;
    public string NAME = string.Empty;
    /// <summary>
    /// Copy is an overload in each subclass, not a virtual override. The overload is picked from
    /// compile-time types, so a dest typed as ZGExcelDataBase receives only these three fields.
    /// </summary>
    public void Copy(ZGExcelDataBase dest)
    {
        dest.CODE = CODE;
        dest.NUMBER = NUMBER;
        dest.NAME = NAME;
    }
}
#endregion

#region ZGExcelData_Monster
// 몬스터 excel
[System.Serializable]
public class ZGExcelData_Monster : ZGExcelDataBase
{
    public int STAGE = 0;
    public int HP = 0;
    public int APPEAR = 0;
    public string DIVSION = string.Empty;
    public float HP_Offset_X;
    public float HP_Offset_Y;
    public OBJECT_TYPE TYPE = OBJECT_TYPE.MONSTER;

    public float INTERVAL_SEC = 0;
    public int COIN;

    public void Copy(ZGExcelData_Monster dest)
    {
        base.Copy(dest);
        dest.STAGE = STAGE;
        dest.TYPE = TYPE;
        dest.HP = HP;
        dest.APPEAR = APPEAR;
        dest.DIVSION = DIVSION;
        dest.HP_Offset_X = HP_Offset_X;
        dest.HP_Offset_Y = HP_Offset_Y;

        dest.INTERVAL_SEC = INTERVAL_SEC;
        dest.COIN = COIN;
    }
}
#endregion

#region ZGExcelData_Weapon
// 무기 excel
[System.Serializable]
public class ZGExcelData_Weapon : ZGExcelDataBase
{
	public int ExcelDamage;
    /// <summary>
    /// Holds the damage only in encoded form. DAMAGE encodes on set and decodes on get, so reading
    /// this field directly yields the encoded number rather than the damage. ExcelDamage is a
    /// separate plain int.
    /// </summary>
    public int EncryptDamage;
	public int DAMAGE
	{
		get
		{
			return ObscuredInt.Decrypt(EncryptDamage);
		}
		
		set
		{
			EncryptDamage = ObscuredInt.Encrypt(value);
		}
	}
	
    // 한 번 업그레이드 시 사용 돈 
	public int MONEY1;

	// 한 번 진화 시 사용 돈 
	public int MONEY2;

	// Upgrade시 사용 되는 다음 클레스 명
	public string NEXT_CODE = string.Empty;

	// PERCENT
	public int UPGRADE_PERCENT;
	public int EVOLVE_PERCENT;

    public void Copy(ZGExcelData_Weapon dest)
    {
        base.Copy(dest);
        dest.MONEY1 = MONEY1;
        dest.MONEY2 = MONEY2;
        dest.NEXT_CODE = NEXT_CODE;

        dest.UPGRADE_PERCENT = UPGRADE_PERCENT;
        dest.EVOLVE_PERCENT = EVOLVE_PERCENT;
		// Decodes the source damage and encodes it again into dest, so dest ends with the same
		// decoded value.
		dest.DAMAGE = DAMAGE;
		dest.ExcelDamage = ExcelDamage;
    }
}
#endregion

#region ZGExcelData_Knight
// 기사 excel
[Serializable]
public class ZGExcelData_Knight : ZGExcelDataBase
{
    // 오브젝트 타입
    public OBJECT_TYPE TYPE;
    public int ATT;
    public int SEASON = 1;
    /// <summary>
    /// Level is kept encoded the same way as weapon damage, and LEVEL is the decoding and encoding
    /// accessor.
    /// </summary>
    int level;
    public int LEVEL
    {
        get
        {
            return ObscuredInt.Decrypt(level);
        }
        
        set
        {
            level = ObscuredInt.Encrypt(value);
        }
    }

    // 속성
    public KNIGHT_ATTRIBUTE ATTRIBUTE = KNIGHT_ATTRIBUTE.DEFAULT;

    // 필드 속성
    public float LEVELUP_Y_OFFSET = 0;

    // UI강화 형성 컴포넌트 
    public string UI_NAME = string.Empty;

    // 능력 1
    public string OPTION_1 = string.Empty;

    // 능력 2
    public string OPTION_2 = string.Empty;

    // 박스
    public string BOX = string.Empty;

    // 스킬
    public KNIGHT_SKILL SKILL;

    // 코인
    public int COIN;

    // 가격
    public string CASH = string.Empty;

    // 이펙드 
    public string EFFECT = string.Empty;

    // 세일
    public string SALE = string.Empty;

    // 증가치
    public int INCREASE = 0;
    // 몇번째 등급인지
    public int GRADE = 0;

    public int PENALTY;
    public int TOTAL_KILL_COUNT;
    public int NEXT_EXP;

    /// <summary>
    /// LEVEL passes through its property, so dest stores its own encoded value. PENALTY,
    /// TOTAL_KILL_COUNT and NEXT_EXP are not assigned, so dest keeps whatever it held.
    /// </summary>
    public void Copy(ZGExcelData_Knight dest)
    {
        base.Copy(dest);
        dest.TYPE = TYPE;
        dest.ATT = ATT;
        dest.SEASON = SEASON;
        dest.LEVEL = LEVEL;
        dest.LEVELUP_Y_OFFSET = LEVELUP_Y_OFFSET;
        dest.ATTRIBUTE = ATTRIBUTE;
        dest.UI_NAME = UI_NAME;
        dest.OPTION_1 = OPTION_1;
        dest.OPTION_2 = OPTION_2;
        dest.BOX = BOX;
        dest.SKILL = SKILL;
        dest.COIN = COIN;
        dest.EFFECT = EFFECT;
        dest.CASH = CASH;
        dest.SALE = SALE;

        dest.INCREASE = INCREASE;
        dest.GRADE = GRADE;
    }
    
}
#endregion

#region ZGExcelData_Sound
// 사운드 excel
[System.Serializable]
public class ZGExcelData_Sound : ZGExcelDataBase
{
    // 오브젝트 타입
    public SOUND_TYPE TYPE = SOUND_TYPE.EFFECT;
    // 타입에 따른 타겟 
    public string TARGET = string.Empty;

    public AudioClip CLIP;
    
    public string AUDIO_NAME = string.Empty;
    public float VOLUME = 1f;

    public void Copy(ZGExcelData_Sound dest)
    {
        base.Copy(dest);
        dest.TYPE = TYPE;
        dest.TARGET = TARGET;
        // AudioClip is a reference, so both records point at the same clip asset afterwards.
        dest.CLIP = CLIP;
        dest.AUDIO_NAME = AUDIO_NAME;
        dest.VOLUME = VOLUME;
    }
}
#endregion

#region ZGExcelData_Block
// 블럭 excel
[System.Serializable]
public class ZGExcelData_Block : ZGExcelDataBase
{
    // 몇번째 스테이지인지 
    public int STAGE;

    public void Copy(ZGExcelData_Block dest)
    {
        base.Copy(dest);
        dest.STAGE = STAGE;
    }
}
#endregion

#region ZGExcelData_Trap
// 함정 excel
[System.Serializable]
public class ZGExcelData_Trap : ZGExcelDataBase
{
    // 오브젝트 타입
    public TRAP_TYPE TYPE = TRAP_TYPE.FIRE;
    // 몇번째 스테이지인지 
    public int STAGE;
    public float STIME;
    public float ETIME;

    public void Copy(ZGExcelData_Trap dest)
    {
        base.Copy(dest);
        dest.TYPE = TYPE;
        dest.STAGE = STAGE;
        dest.STIME = STIME;
        dest.ETIME = ETIME;
    }
}

#endregion

#region ZGExcelData_Achivement
[System.Serializable]
public class ZGExcelData_Achivement : ZGExcelDataBase 
{
    public ACHIVEMENT_TYPE TYPE;

    public string TARGET_ID = string.Empty;

    public List<int> COUNT = new List<int>();
    public List<int> REWARD = new List<int>();
    public List<string> TEXT = new List<string>();

    public void Copy(ZGExcelData_Achivement dest)
    {
        base.Copy(dest);

        dest.TYPE = TYPE;
        dest.TARGET_ID = TARGET_ID;

        // Each list is cleared and refilled element by element, so dest keeps its own list
        // instances. Later adds or removes on one record's lists do not appear in the other.
        dest.COUNT.Clear();
        for (int i = 0; i < COUNT.Count; ++i)
        {
            dest.COUNT.Add(COUNT[i]);
        }

        dest.REWARD.Clear();
        for (int i = 0; i < REWARD.Count; ++i)
        {
            dest.REWARD.Add(REWARD[i]);
        }

        dest.TEXT.Clear();
        for (int i = 0; i < TEXT.Count; ++i)
        {
            dest.TEXT.Add(TEXT[i]);
        }
    }
}
#endregion



#region ZGExcelData_Country
[System.Serializable]
public class ZGExcelData_Country : ZGExcelDataBase
{
    public bool _open = false;
    public void Copy(ZGExcelData_Country dest)
    {
        base.Copy(dest);
        dest._open = _open;
    }
}
#endregion

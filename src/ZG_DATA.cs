/*
 * Keeps the player's state in static fields and in EncryptedPlayerPrefs. Coin and best score live
 * only as encrypted text under their own keys and are read back on every access. LocalSave writes
 * a snapshot under separate keys, with indexed entries for characters and achievements, LocalLoad
 * reads it back, and ServerUploadOK deletes it. BuyCharacter advances a TAKE achievement, adds the
 * character, grants hidden characters once their required set is owned, and then calls
 * ZGWWW.Connect. Option settings, rank rows and achievement counters are kept here as well.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// 서버 연동전 이미 게임에 반영된 부분 로컬에 자동 저장
/// </summary>
public static class ZGPlayerData
{
    public static bool		_socialLogin		= false;
    public static string	_name				= string.Empty;
    public static string 	_wcode				= "W001";
    public static string 	_last_knight		= "K001";
    public static string	_freeTimeCoin		= "NOT_SERVER";

    /// <summary>
    /// Owned character codes. AddCharacter adds each code only once, while LocalLoad appends the
    /// saved codes to whatever is already in the list.
    /// </summary>
    public static List<string>		_characterCode		= new List<string>();
    public static bool				_isCoinDoubleBuff	= false;
    public static bool				_isBonusCoin		= false;

    /// <summary>
    /// One entry per achievement KEY. Every lookup below takes the first entry that matches.
    /// </summary>
    public static List<ZGAchivementServerData>	_achivementData		= new List<ZGAchivementServerData>();

	public static List<ZGRankInfo>				_ranklist			= new List<ZGRankInfo>();
	public static ZGRankInfo					_myRank				= new ZGRankInfo();
	public static bool							_checked_topRank	= false;
    /// <summary>
    /// 유저 서버 섞인 정보
    /// </summary>
    public static int _coin
	{
		// The stored text is the encrypted number in decimal, which is parsed and then decrypted.
		// A missing key reads as 0, and text that is not an integer makes int.Parse throw.
		get
		{
			string dataString = EncryptedPlayerPrefs.GetString("GameCoin");
			if(string.IsNullOrEmpty(dataString))
			{
				return 0;
			}

			return ObscuredInt.Decrypt(int.Parse(dataString));
		}
		set
		{
			// Encrypt returns an int, which the implicit conversion wraps in an ObscuredInt. Its
			// ToString gives that encrypted number as text.
			ObscuredInt valueEncrypt = ObscuredInt.Encrypt(value);
			EncryptedPlayerPrefs.SetString("GameCoin", valueEncrypt.ToString());
		}
	}
	/// <summary>
	/// Uses the same encrypted-text scheme as _coin, under the "GameBest" key.
	/// </summary>
	public static int _best
	{
		get
		{
			string dataString = EncryptedPlayerPrefs.GetString("GameBest");
			if(string.IsNullOrEmpty(dataString))
			{
				return 0;
			}
			
			return ObscuredInt.Decrypt(int.Parse(dataString));
		}
		set
		{
			ObscuredInt valueEncrypt = ObscuredInt.Encrypt(value);
			EncryptedPlayerPrefs.SetString("GameBest", valueEncrypt.ToString());
		}
	}
	/// <summary>
	/// Unlike _coin and _best, this is stored as plain decimal text. A missing key reads as 0.
	/// </summary>
	public static int _wlevel
	{
		get
		{
			string dataString = EncryptedPlayerPrefs.GetString("GameWLevel");
			if(string.IsNullOrEmpty(dataString))
			{
				dataString = "0";
			}
			
			return int.Parse(dataString);
		}
		set
		{
			EncryptedPlayerPrefs.SetString("GameWLevel", value.ToString());
		}
	}
	/// <summary>
	/// ZGTraceTownCamera copies this value to another key after a town move finishes.
	/// </summary>
	public static int _townLevel
	{
		get
		{
			return EncryptedPlayerPrefs.GetInt("TOWN_LEVEL", 0);
		}
		set
		{
			EncryptedPlayerPrefs.SetInt("TOWN_LEVEL", value);
		}
	}

	/// <summary>
	/// Returns the CNT of the first matching KEY, or 0 when there is none.
	/// </summary>
	public static int GetAchivementCount(string code)
	{
		for(int ii = 0; ii < _achivementData.Count; ++ii)
		{
			if(_achivementData[ii].KEY.Equals(code))
			{
				return _achivementData[ii].CNT;
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns the QUEST_COUNT of the first matching KEY, or 0 when there is none.
	/// </summary>
	public static int GetQuestCNT(string code)
	{
		for(int ii = 0; ii < _achivementData.Count; ++ii)
		{
			if(_achivementData[ii].KEY.Equals(code))
			{	
				return _achivementData[ii].QUEST_COUNT;
			}
		}
		return 0;
	}
	public static void AddQuestCnt(ZGExcelData_Achivement data)
	{
		for(int ii = 0; ii < _achivementData.Count; ++ii)
		{
			if(_achivementData[ii].KEY.Equals(data.CODE))
			{
				// Stops when this entry's CNT exceeds the number of COUNT values. For example,
				// with CNT 3 and two COUNT values, nothing changes.
				if(data.COUNT.Count < _achivementData[ii].CNT)
				{
					return;
				}

				// The last COUNT value is the cap; for example, with a cap of 10 the count keeps
				// rising until it reaches 10, then stays there.
				if(data.COUNT[data.COUNT.Count-1] <= _achivementData[ii].QUEST_COUNT)
				{
					return;
				}

				_achivementData[ii].QUEST_COUNT++;
				return;
			}
		}

		// With no entry for the code yet, one is added whose first call already counts as 1.
		ZGAchivementServerData newCNT = new ZGAchivementServerData();
		newCNT.KEY = data.CODE; 
		newCNT.CNT = 0;
		newCNT.QUEST_COUNT = 1;

		_achivementData.Add(newCNT);
	}
	/// <summary>
	/// Overwrites the count without checking the cap, and adds an entry with CNT 0 when the code is
	/// new.
	/// </summary>
	public static void SetQuestCnt(ZGExcelData_Achivement data,int questCnt)
	{
		for(int ii = 0; ii < _achivementData.Count; ++ii)
		{
			if(_achivementData[ii].KEY.Equals(data.CODE))
			{
				_achivementData[ii].QUEST_COUNT = questCnt;
				return;
			}
		}
		
		ZGAchivementServerData newCNT = new ZGAchivementServerData();
		newCNT.KEY = data.CODE; 
		newCNT.CNT = 0;
		newCNT.QUEST_COUNT = questCnt;
		
		_achivementData.Add(newCNT);
	}
#region LOCAL_FUNC
	/// <summary>
	/// Each read falls back to the current value, so a missing key leaves that field unchanged. The
	/// exception is NAME, which falls back to "guest".
	/// </summary>
	public static void LocalLoad()
	{
		// The "COIN" key is a separate slot from the "GameCoin" key behind _coin, so loading
		// copies it across; a missing key leaves the balance as it was.
		_coin               = EncryptedPlayerPrefs.GetInt("COIN", _coin);
        _best               = EncryptedPlayerPrefs.GetInt("BEST", _best);
        _wcode              = EncryptedPlayerPrefs.GetString("WCODE", _wcode);
        _wlevel             = EncryptedPlayerPrefs.GetInt("WLEVEL", _wlevel);
        _last_knight        = EncryptedPlayerPrefs.GetString("LAST_KNIGHT", _last_knight);
        _name               = EncryptedPlayerPrefs.GetString("NAME", "guest");
        //시즌권(코인2배)
        string isCoinDoubleString = EncryptedPlayerPrefs.GetString("COIN_DOUBLE");
        // Only a missing value or "FALSE" turns the buff off. Any other stored text, such as
        // "TRUE", turns it on.
        if(isCoinDoubleString.Equals("FALSE") || string.IsNullOrEmpty(isCoinDoubleString))
        {
            _isCoinDoubleBuff = false;
        
        }
        else
        {
            _isCoinDoubleBuff = true;
        }

        //구매목록
		int knightCount = EncryptedPlayerPrefs.GetInt("CHAR_CNT", 0);
		// Codes sit under KNIGHTS_0 up to KNIGHTS_{count-1}. For example, CHAR_CNT 2 reads
		// KNIGHTS_0 and KNIGHTS_1.
		for(int ii = 0; ii < knightCount; ++ii)
		{
			string key = string.Format("KNIGHTS_{0}", ii);
			string code = EncryptedPlayerPrefs.GetString(key);
			
			_characterCode.Add(code);
		}
		
		//업적
		int achivementCount = EncryptedPlayerPrefs.GetInt("ACHIVE_CNT");
		// Each achievement i spans three keys, QUEST_COUNT_i, CNT_i and KEY_i, the same layout
		// LocalSave writes.
		for(int ii = 0; ii < achivementCount; ++ii)
		{
			string keyQUEST = string.Format("QUEST_COUNT_{0}", ii);
			string keyCNT = string.Format("CNT_{0}", ii);
			string keyKEY = string.Format("KEY_{0}", ii);
			
			ZGAchivementServerData tempData = new ZGAchivementServerData();
			tempData.QUEST_COUNT = EncryptedPlayerPrefs.GetInt(keyQUEST);
			tempData.CNT = EncryptedPlayerPrefs.GetInt(keyCNT);
			tempData.KEY = EncryptedPlayerPrefs.GetString(keyKEY);
			
			_achivementData.Add(tempData);
		}
	}
	
	/// <summary>
	/// Writes every field LocalLoad reads except _name, which is not written here.
	/// </summary>
	public static void LocalSave()
	{
		// _coin and _best are read through their encrypted getters and stored here as plain ints.
		EncryptedPlayerPrefs.SetInt("COIN", _coin);
        EncryptedPlayerPrefs.SetInt("BEST", _best);
        EncryptedPlayerPrefs.SetString("WCODE", _wcode);
        EncryptedPlayerPrefs.SetInt("WLEVEL", _wlevel);
        EncryptedPlayerPrefs.SetString("LAST_KNIGHT", _last_knight);
		EncryptedPlayerPrefs.SetInt("CHAR_CNT", _characterCode.Count);
        if(_isCoinDoubleBuff)
        {
            EncryptedPlayerPrefs.SetString("COIN_DOUBLE", "TRUE");
        
        }
        else
        {
            EncryptedPlayerPrefs.SetString("COIN_DOUBLE", "FALSE");
        }
		// If the list shrank since the last save, older higher-indexed keys stay behind. CHAR_CNT
		// still limits how many LocalLoad reads.
		for(int ii = 0; ii < _characterCode.Count; ++ii)
		{
			string key = string.Format("KNIGHTS_{0}", ii);
			EncryptedPlayerPrefs.SetString(key,_characterCode[ii]);
		}
		
		EncryptedPlayerPrefs.SetInt("ACHIVE_CNT", _achivementData.Count);
		for(int ii = 0; ii < _achivementData.Count; ++ii)
		{
			string keyQUEST = string.Format("QUEST_COUNT_{0}", ii);
			string keyCNT = string.Format("CNT_{0}", ii);
			string keyKEY = string.Format("KEY_{0}", ii);
			
			EncryptedPlayerPrefs.SetInt(keyQUEST, _achivementData[ii].QUEST_COUNT);
			EncryptedPlayerPrefs.SetInt(keyCNT, _achivementData[ii].CNT);
			EncryptedPlayerPrefs.SetString(keyKEY, _achivementData[ii].KEY);
		}
	}
	
	/// <summary>
	/// Deletes the snapshot keys plus NAME. GameCoin, GameBest, GameWLevel and TOWN_LEVEL are left
	/// alone, so the live values remain.
	/// </summary>
	public static void ServerUploadOK()
	{
		EncryptedPlayerPrefs.DeleteKey("COIN");
        EncryptedPlayerPrefs.DeleteKey("BEST");
        EncryptedPlayerPrefs.DeleteKey("WCODE");
        EncryptedPlayerPrefs.DeleteKey("WLEVEL");
        EncryptedPlayerPrefs.DeleteKey("LAST_KNIGHT");
        EncryptedPlayerPrefs.DeleteKey("NAME");
        EncryptedPlayerPrefs.DeleteKey("COIN_DOUBLE");

		// The saved CHAR_CNT decides how many KNIGHTS_ keys to delete. When that key is missing,
		// the in-memory count is used.
		int knightCount = EncryptedPlayerPrefs.GetInt("CHAR_CNT", _characterCode.Count);
		for(int ii = 0; ii < knightCount; ++ii)
		{
			string key = string.Format("KNIGHTS_{0}", ii);
			EncryptedPlayerPrefs.DeleteKey(key);
		}
		EncryptedPlayerPrefs.DeleteKey("CHAR_CNT");
		
		// The count is read before its key is deleted below, so the loop knows how many indexed
		// entries to remove.
		int achivementCount = EncryptedPlayerPrefs.GetInt("ACHIVE_CNT");
		for(int ii = 0; ii < achivementCount; ++ii)
		{
			string keyQUEST = string.Format("QUEST_COUNT_{0}", ii);
			string keyCNT = string.Format("CNT_{0}", ii);
			string keyKEY = string.Format("KEY_{0}", ii);
			
			EncryptedPlayerPrefs.DeleteKey(keyQUEST);
			EncryptedPlayerPrefs.DeleteKey(keyCNT);
			EncryptedPlayerPrefs.DeleteKey(keyKEY);
		}
		EncryptedPlayerPrefs.DeleteKey("ACHIVE_CNT");
	}
#endregion
	

	/// <summary>
	/// Adds the code only if it is not already owned. It then counts owned characters whose
	/// catalogue data is HIDE. At 2 or more it reports the two-hidden achievement at 100, and at 4
	/// or more it also reports the four-hidden one. These reports repeat on every call past a
	/// threshold.
	/// </summary>
	public static void AddCharacter(ZGExcelData_Knight buyCharacter)
	{
		bool isExist = false;

		ZGExcelData_Knight temp = new ZGExcelData_Knight();
		buyCharacter.Copy(temp);
		temp.ATTRIBUTE = KNIGHT_ATTRIBUTE.DEFAULT;

		for(int ii = 0; ii < _characterCode.Count; ++ii)
		{
			if(_characterCode[ii].Equals(temp.CODE))
			{
				isExist = true;
				break;
			}
		}
		
		if(isExist == false)
		{
			_characterCode.Add(temp.CODE);
		}

		//히든관련업적
		int hiddenCount = 0;
		for(int ii = 0; ii < _characterCode.Count; ++ii)
		{
			// Reads ATTRIBUTE from ZGDataContainer rather than from the copy above, whose
			// ATTRIBUTE was set to DEFAULT.
			ZGExcelData_Knight data = ZGDataContainer.GetKnightData(_characterCode[ii]);
			if(data.ATTRIBUTE == KNIGHT_ATTRIBUTE.HIDE)
			{
				++hiddenCount;
			}
		}

		if(FuncManager.OnAchivement != null)
		{
			if(hiddenCount >= 2)
			{
				FuncManager.OnAchivement(enumGoogleAchivement.ach_TwoHidden,100f);
			}
			if(hiddenCount >= 4)
			{
				FuncManager.OnAchivement(enumGoogleAchivement.ach_FourHidden,100f);
			}
		}
	}

	/// <summary>
	/// Only the first TAKE-type achievement in the list is advanced. Each mixing block below grants
	/// one hidden character when every listed code is owned, its check flag is still 0, and its
	/// SEASON is at most ZGWWW.Season.
	/// </summary>
	public static void BuyCharacter(ZGExcelData_Knight buyCharacter)
	{
		ZGExcelData_Achivement[] achivements = ZGDataContainer.GetAchivementsList();
		for(int ii = 0; ii < achivements.Length; ++ii)
		{
			if(achivements[ii].TYPE == ACHIVEMENT_TYPE.TAKE)
			{
				AddQuestCnt(achivements[ii]);
				break;
			}
		}

		AddCharacter(buyCharacter);

		//EUSEBY MIXING
		int CHECK_NEW = EncryptedPlayerPrefs.GetInt("PINK_KNIGHT_CHECK", 0);
		if(CHECK_NEW <= 0 && 
		  IsinCharacter("K003") && IsinCharacter("K004") && IsinCharacter("K006") && IsinCharacter("K007") && IsinCharacter("K008") && IsinCharacter("K009") && IsinCharacter("K010"))
		{
			ZGExcelData_Knight myGetKnight = ZGDataContainer.GetKnightData("K005");
			if(myGetKnight != null && myGetKnight.SEASON <= ZGWWW.Season)
			{
				// The flag is set before granting because TakeHideCharacter calls BuyCharacter
				// again, which reruns these checks. With the flag at 1, the same grant is not
				// reached again.
				EncryptedPlayerPrefs.SetInt("PINK_KNIGHT_CHECK", 1);
				TakeHideCharacter("K005");
			}
		}

		//그린 레인져 MIXING
		CHECK_NEW = EncryptedPlayerPrefs.GetInt("GREEN_RANGER_CHECK", 0);
		if(CHECK_NEW <= 0 && 
		   IsinCharacter("K038") && IsinCharacter("K039") && IsinCharacter("K040") && IsinCharacter("K041") && IsinCharacter("K042"))
		{
			ZGExcelData_Knight myGetKnight = ZGDataContainer.GetKnightData("K037");
			if(myGetKnight != null && myGetKnight.SEASON <= ZGWWW.Season)
			{
				EncryptedPlayerPrefs.SetInt("GREEN_RANGER_CHECK", 1);
				TakeHideCharacter("K037");
			}
		}

		//호박기사 MIXING
		CHECK_NEW = EncryptedPlayerPrefs.GetInt("PUMPKIN_KNIGHT_CHECK", 0);
		if(CHECK_NEW <= 0 && 
		   IsinCharacter("K020") && IsinCharacter("K026") && IsinCharacter("K016") && IsinCharacter("K024") && IsinCharacter("K027"))
		{
			ZGExcelData_Knight myGetKnight = ZGDataContainer.GetKnightData("K063");
			if(myGetKnight != null && myGetKnight.SEASON <= ZGWWW.Season)
			{
				EncryptedPlayerPrefs.SetInt("PUMPKIN_KNIGHT_CHECK", 1);
				TakeHideCharacter("K063");
			}
		}
		
        // Nested grants run first, and each nested BuyCharacter also ends here. So one hidden
        // grant leads to two Connect calls.
        ZGWWW.Connect(ZGPlayer.player._setuserInfo);
	}
	
	/// <summary>
	/// Linear search using exact string equality.
	/// </summary>
	public static bool IsinCharacter(string CODE)
	{
		for(int ii = 0; ii < _characterCode.Count; ++ii)
		{
			if(_characterCode[ii].Equals(CODE))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Granting through BuyCharacter means the hidden character also advances the TAKE achievement
	/// and can set off further mixing checks before ZGHideCharacterUI opens. An owned or unknown
	/// code does nothing.
	/// </summary>
	public static void TakeHideCharacter(string CODE)
	{
		if(IsinCharacter(CODE) == false)
		{
			ZGExcelData_Knight takeCharacter = new ZGExcelData_Knight();
			ZGExcelData_Knight getChatater = ZGDataContainer.GetKnightData(CODE);
			
			if(getChatater != null)
			{
				getChatater.Copy(takeCharacter);
				
				BuyCharacter(takeCharacter);
				ZGHideCharacterUI.OnOpen(takeCharacter);
			}
		}
	}
}

/// <summary>
/// CNT is held only in encrypted form; QUEST_COUNT is a plain int.
/// </summary>
public class ZGAchivementServerData
{
	private int EncryptCNT = 0;
	public int CNT
	{
		get 
		{
			// A raw 0 is the field's initial state. It is replaced by the encrypted form of 0, so
			// an unset entry reads as 0.
			if(EncryptCNT == 0)
			{
				EncryptCNT = ObscuredInt.Encrypt(0);
			}
			
			return ObscuredInt.Decrypt(EncryptCNT);
		}
		set
		{
			EncryptCNT = ObscuredInt.Encrypt(value);
		}
	}
	public string KEY = string.Empty;
	public int QUEST_COUNT = 0;
}

public static class ZGOPTION
{
    public static bool SOUND
    {
        // Stops all sound for false or resumes it for true, then stores "N" or "Y".
        set
        {
            string valueString = "Y";
            if(value == false)
            {
                valueString = "N";
            }

            if(valueString.Equals("N"))
            {
                ZGSoundMgr.AllStopSound();
            }
            else
            {
                ZGSoundMgr.ResumeSound();
            }

            EncryptedPlayerPrefs.SetString("SOUND", valueString);
        }
        get
        {
            // A missing value reads as on, and any stored text other than "Y" reads as off.
            string dataString = EncryptedPlayerPrefs.GetString("SOUND");
            if(string.IsNullOrEmpty(dataString))
            {
                dataString = "Y";
            }

            return dataString.Equals("Y");
        }
    }
    public static string COUNTRY
    {
        set
        {
            // Null or empty values are ignored, keeping the stored country. A missing one reads as
            // "TPE".
            if(string.IsNullOrEmpty(value))
            {
                return;
            }

            EncryptedPlayerPrefs.SetString("COUNTRY", value);
        }
        get
        {
            string dataString = EncryptedPlayerPrefs.GetString("COUNTRY");
            if(string.IsNullOrEmpty(dataString))
            {
                dataString = "TPE";
            }

            return dataString;
        }
    }

}

/// <summary>
/// One rank row; _ranklist and _myRank in ZGPlayerData hold instances of it.
/// </summary>
public class ZGRankInfo
{
	public int    RANK			= 0     ;
	public int    SCORE			= 0     ;

	public string ID			= string.Empty; 
	public string NAME			= string.Empty;

	public string UPDATE_DAY	= string.Empty;

	public RANK_DEVICE_TYPE DEVICE = RANK_DEVICE_TYPE.NONE;
	
	public string COUNTRY_CODE  = string.Empty;
	public string KNIGHT		= string.Empty;
	
	public int    _goldCnt		= 0;
	public int    _silverCnt	= 0;
	public int    _bronzeCnt	= 0;
}

public class ZGGambleOpenData
{
	public ZGExcelData_Knight knight = new ZGExcelData_Knight();
}

/*
 * Looks up localized strings and NPC talk lines for the player's chosen language. A persistent
 * instance holds one SOLRINIALocalize per prefab entry; if none has woken yet, it is created from
 * the ZGLocal resource prefab on first access. Text caches the entry matching the requested
 * language in a static field and searches again only when the language changes. The chosen
 * language is stored in PlayerPrefs. Talk lines come from ZGExcelLoader_DaliyQuestTalk components
 * on a separate prefab, cached on first use.
 */
using UnityEngine;
using System;
using Boomlagoon.JSON;

public class ZGLocalize : MonoBehaviour
{
    /// <summary>
    /// It must to fill the _solriniaLocalizePrefab array of Transform.
    /// SOLRINIALocalize component is in _solriniaLocalizePrefab.
    /// </summary>
    public Transform[] _solriniaLocalizePrefab;

    SOLRINIALocalize[] _localItem;
    static ZGLocalize _instance;
    static SOLRINIALocalize _currentLocal;
    /// <summary>
    /// Holds the language whose table is in _currentLocal. It starts as Estonian, the same value
    /// MyLanguge returns when nothing is saved.
    /// </summary>
    private static SystemLanguage _currentsystemLanguage = SystemLanguage.Estonian;


    /// <summary>
    /// 텍스트 파일 로드할 용도.
    /// </summary>
    public Transform _talkDataPrefab;
    static ZGExcelLoader_DaliyQuestTalk[] _talkData;

    /// <summary>
    /// Be static instance value.
    /// </summary>
    static ZGLocalize Instance
    {
        get
        {
            if(_instance == null)
            {
                Transform prefab = Resources.Load<Transform>("ZGLocal");
                if(prefab != null)
                {
                    Transform obj = Instantiate(prefab);
                    if(obj != null)
                        _instance = obj.GetComponent<ZGLocalize>();
                }
                else
                    Debug.Log("Not Load Prefab");
            }

            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    /// <summary>
    /// Stored in PlayerPrefs as the enum's integer value. Reads fall back to Estonian when the key
    /// has never been set.
    /// </summary>
    public static SystemLanguage MyLanguge 
    {
        get 
        { 
            int n = PlayerPrefs.GetInt("MyLanguge", (int)SystemLanguage.Estonian); 
            return (SystemLanguage)n; 
        } 
        set 
        { 
            PlayerPrefs.SetInt("MyLanguge", (int)value); 
        } 
    } 


    void Awake()
    {
        _localItem = new SOLRINIALocalize[_solriniaLocalizePrefab.Length];
        for (int i = 0; i < _solriniaLocalizePrefab.Length; i++)
        {
            _localItem[i] = _solriniaLocalizePrefab[i].GetComponent<SOLRINIALocalize>();
        }

        // Registers this object as the instance, so later Instance reads do not instantiate the
        // ZGLocal prefab again.
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    SOLRINIALocalize FindLanguage(SystemLanguage systemLanguageType)
    {
        for (int i = 0; i < _localItem.Length; i++)
        {
            if (_localItem[i]._systemLanguageType.Equals(systemLanguageType))
            {
                return _localItem[i];
            }
        }

        return null;
    }

    public static string Text(string ID)
    {
        return Text(MyLanguge, ID);
    }

    /// <summary>
    /// Searches again when nothing is cached, when the language differs from the cached one, or
    /// when the cached language is Unknown. For example, a Korean request after English replaces
    /// the cache, and a following Korean request reuses it. Returns "local null" when no table
    /// matches the language.
    /// </summary>
    public static string Text(SystemLanguage systemLanguageType, string ID)
    {
        if (_currentLocal == null || _currentsystemLanguage != systemLanguageType || _currentsystemLanguage == SystemLanguage.Unknown)
        {
            _currentLocal = Instance.FindLanguage(systemLanguageType);
            _currentsystemLanguage = systemLanguageType;
        }
        if (_currentLocal == null)
        {
            return "local null";
        }

        return _currentLocal.Find(ID);
    }

    public static bool IsInTalkID(string NPCID)
    {
        if (_talkData == null)
            _talkData = _instance._talkDataPrefab.GetComponents<ZGExcelLoader_DaliyQuestTalk>();

        ZGExcelLoader_DaliyQuestTalk languageTalk = null;
        if (_talkData != null)
        {
            for (int i = 0; i < _talkData.Length; i++)
            {
                if (MyLanguge == _talkData[i]._systemLanguage)
                {
                    languageTalk = _talkData[i];
                    break;
                }
            }
        }

        if (languageTalk == null)
        {
            Debug.LogError("Not Found talk : ExcelLoader");
            return false;
        }

        return languageTalk.IsInTalk(NPCID);
    }

    /// <summary>
    /// Picks the first talk loader whose language equals MyLanguge and asks it for the line of the
    /// given type. Returns an empty string, with an error log, when none matches.
    /// </summary>
    public static string NPCTalk(string NPCID, tagDaliyQuestTalk.TALK_TYPE talkType = tagDaliyQuestTalk.TALK_TYPE.TALK)
    {
        if (_talkData == null)
            _talkData = _instance._talkDataPrefab.GetComponents<ZGExcelLoader_DaliyQuestTalk>();

        ZGExcelLoader_DaliyQuestTalk languageTalk = null;
        if (_talkData != null)
        {
            for (int i = 0; i < _talkData.Length; i++)
            {
                if (MyLanguge == _talkData[i]._systemLanguage)
                {
                    languageTalk = _talkData[i];
                    break;
                }
            }
        }

        if (languageTalk == null)
        {
            Debug.LogError("Not Found talk : ExcelLoader");
            return string.Empty;
        }

        return languageTalk.Find(NPCID, talkType);
    }
}

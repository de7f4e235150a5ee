/*
 * Keeps one persistent instance that loads the Transform prefabs under Resources/Prefab at startup
 * and serves static lookups over them. Table data comes from loader components on the ExcelData
 * prefab, animator controllers from the CTRL Loader prefab and sprites from the SpriteLoad prefab.
 * Each of these is fetched on first use and cached in a static field, so later calls skip the
 * prefab search. Friend pictures are downloaded by URL into static texture and sprite caches, and
 * a shared counter sends a follow-up server request once the last pending download ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ZGDataContainer : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. Any later copy destroys its own game object, so only one container
    /// survives scene loads.
    /// </summary>
    static ZGDataContainer _instance = null;

    /// <summary>
    /// Keyed by download URL and filled together with _fbFriendSprite, so a URL present in one is
    /// present in the other.
    /// </summary>
    static Dictionary<string, Texture2D> _fbFriendTexture = new Dictionary<string, Texture2D>();
    static Dictionary<string, Sprite> _fbFriendSprite = new Dictionary<string, Sprite>();
    /// <summary>
    /// Number of friend downloads started but not yet finished. LoadFriendTexture adds the batch
    /// size and each FriendTexture coroutine subtracts one.
    /// </summary>
    static int _friendTextureLeft = 0;

    /// <summary>
    /// Cached ExcelData prefab. Every table loader field below is a component read from it on first
    /// use.
    /// </summary>
    static Transform _excelDataPrefab = null;
    static ZGExcelLoader_Weapon _weaponDBComponent = null;
    static ZGExcelLoader_Monster _monsterDBComponent = null;
    static ZGExcelLoader_Knight _knightDBComponent = null;
    static ZGExcelLoader_Sound _soundDBComponent = null;
    static ZGExcelLoader_Block _blockDBComponent = null;
    static ZGExcelLoader_Trap _trapDBComponent = null;
    static ZGExcelLoader_Achivement _achiveDBComponent = null;
    static ZGExcelLoader_Country _countryDBComponent = null;
    static ZGExcelLoader_HitMonster _hitMonsterDBComponent = null;
    static ZGExcelLoader_DailyQuest _dailyQuestDBComponent = null;
    static ZGExcelLoader_DailyQuestTown _dailyQuestTownDBComponent = null;
    static ZGExcelLoader_FBQuest _fbQuestDBComponent = null;

    static ZGControllerLoad _controllerLoadComponent = null;

    public ZGPrefabLoader _prefabLoader = new ZGPrefabLoader();
    static ZGSpriteLoad _spriteLoad = null;

    void Awake()
    {
        // Another container already exists, so this duplicate removes itself before loading
        // anything.
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            _instance = this;

            Load();
            DontDestroyOnLoad(gameObject);
        }
    }

    void Load()
    {
        _prefabLoader.Init();
    }

    /// <summary>
    /// Returns null, with an error log, when no container has woken yet. For unknown names, the
    /// prefab loader logs and returns null.
    /// </summary>
    public static Transform GetPrefab(string prefabName)
    {
        if (_instance == null)
        {
            Debug.LogError("ZGDataContainer _instance is null");
            return null;
        }

        return _instance._prefabLoader.GetPrefab(prefabName);
    }

    /// <summary>
    /// Chooses a table loader by sheet name and returns its Find result for the code. It returns
    /// null for an unknown sheet or a missing ExcelData prefab. Nine sheet names are handled here;
    /// the daily-quest, town and FB quest tables have their own getters below. For example,
    /// GetExcelData("Trap", code) caches the Trap loader on its first call and returns that
    /// loader's Find(code).
    /// </summary>
    public static ZGExcelDataBase GetExcelData(string SheetName, string CODE)
    {
        // A null result is not cached, so the prefab lookup is retried on each call while it keeps
        // failing.
        if (_excelDataPrefab == null)
            _excelDataPrefab = ZGDataContainer.GetPrefab("ExcelData");

        if (_excelDataPrefab != null)
        {
            switch (SheetName)
            {
                case "Weapon":
                    if (_weaponDBComponent == null)
                        _weaponDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_Weapon>();
                    return _weaponDBComponent.Find(CODE);
                case "Monster":
                    if (_monsterDBComponent == null)
                        _monsterDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_Monster>();
                    return _monsterDBComponent.Find(CODE);
                case "Knight":
                    if (_knightDBComponent == null)
                        _knightDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_Knight>();
                    return _knightDBComponent.Find(CODE);
                case "Sound":
                    if (_soundDBComponent == null)
                        _soundDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_Sound>();
                    return _soundDBComponent.Find(CODE);
                case "Block":
                    if (_blockDBComponent == null)
                        _blockDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_Block>();
                    return _blockDBComponent.Find(CODE);
                case "Trap":
                    if (_trapDBComponent == null)
                        _trapDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_Trap>();
                    return _trapDBComponent.Find(CODE);
                case "Achivement":
                    if (_achiveDBComponent == null)
                        _achiveDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_Achivement>();
                    return _achiveDBComponent.Find(CODE);
                case "Country":
                    if (_countryDBComponent == null)
                        _countryDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_Country>();
                    return _countryDBComponent.Find(CODE);
                case "HitMonster":
                    if (_hitMonsterDBComponent == null)
                        _hitMonsterDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_HitMonster>();
                    return _hitMonsterDBComponent.Find(CODE);
                default:
                    ZGLog.LogError(ZGLog.Msg("[SheetName is Error] ", SheetName));
                    return null;
            }
        }

        ZGLog.LogError(ZGLog.Msg("[can not find the target] ", "_excelDataPrefab"));

        return null;
    }

    /// <summary>
    /// Returns the Knight loader's whole array, caching the prefab and component the same way
    /// GetExcelData does.
    /// </summary>
    public static ZGExcelData_Knight[] GetKnightGroup()
    {
        if (_excelDataPrefab == null)
            _excelDataPrefab = ZGDataContainer.GetPrefab("ExcelData");

        if (_knightDBComponent == null)
            _knightDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_Knight>();

        return _knightDBComponent.GetArray();
    }

    /// <summary>
    /// Linear search through the knight array, comparing CODE with ordinal string equality. The
    /// first match wins, and null is returned when none matches.
    /// </summary>
    public static ZGExcelData_Knight GetKnightData(string CODE)
    {
        ZGExcelData_Knight[] groupData = ZGDataContainer.GetKnightGroup();
        for (int i = 0; i < groupData.Length; ++i)
        {
            if (groupData[i].CODE.Equals(CODE))
                return groupData[i];
        }

        return null;
    }

    public static ZGExcelData_Monster[] GetMonsterGroup(int stage)
    {
        if (_excelDataPrefab == null)
            _excelDataPrefab = ZGDataContainer.GetPrefab("ExcelData");

        if (_monsterDBComponent == null)
            _monsterDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_Monster>();

        return _monsterDBComponent.GetMonsterGroup(stage);
    }

    public static ZGExcelData_Monster GetMonsterBoss(int stage)
    {
        if (_excelDataPrefab == null)
            _excelDataPrefab = ZGDataContainer.GetPrefab("ExcelData");

        if (_monsterDBComponent == null)
            _monsterDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_Monster>();

        return _monsterDBComponent.GetBoss(stage);
    }

    /// <summary>
    /// Reads from the HitMonster loader, not the Monster one, keyed by the Appear value.
    /// </summary>
    public static ZGExcelData_Monster GetHitMonsterData(int Appear)
    {
        if (_excelDataPrefab == null)
            _excelDataPrefab = ZGDataContainer.GetPrefab("ExcelData");

        if (_hitMonsterDBComponent == null)
            _hitMonsterDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_HitMonster>();

        return _hitMonsterDBComponent.GetHitMonster(Appear);
    }

    public static ZGExcelData_Monster[] GetAttakerGroup(int stage)
    {
        if (_excelDataPrefab == null)
            _excelDataPrefab = ZGDataContainer.GetPrefab("ExcelData");

        if (_monsterDBComponent == null)
            _monsterDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_Monster>();

        return _monsterDBComponent.GetAttackerGroup(stage);
    }

    /// <summary>
    /// Checks that a container exists and that the CTRL Loader prefab is present before caching its
    /// component. It returns null with a log at each failing step, including an unknown file name.
    /// </summary>
    public static RuntimeAnimatorController GetRuntimeAnimatorController(string fileName)
    {
        if (_instance == null)
        {
            ZGLog.LogError("_instance is null");
            return null;
        }

        if (_controllerLoadComponent == null)
        {
            Transform prefab = _instance._prefabLoader.GetPrefab("CTRL Loader");
            if (prefab == null)
            {
                ZGLog.LogError("GetRuntimeAnimatorController prefab is null");
                return null;
            }

            _controllerLoadComponent = prefab.GetComponent<ZGControllerLoad>();
        }

        RuntimeAnimatorController data = _controllerLoadComponent.Find(fileName);
        if (data == null)
        {
            ZGLog.LogError("GetRuntimeAnimatorController Data is null");
            return null;
        }

        return data;
    }

    /// <summary>
    /// Follows the same pattern as GetRuntimeAnimatorController: it caches the component of the
    /// SpriteLoad prefab and logs when a name yields no sprite.
    /// </summary>
    public static Sprite GetSprite(string spriteName)
    {
        if (_instance == null)
        {
            ZGLog.LogError("_instance is null");
            return null;
        }

        if (_spriteLoad == null)
        {
            Transform prefab = _instance._prefabLoader.GetPrefab("SpriteLoad");
            if (prefab == null)
            {
                ZGLog.LogError("ZGSpriteLoad prefab is null");
                return null;
            }

            _spriteLoad = prefab.GetComponent<ZGSpriteLoad>();
        }

        Sprite data = _spriteLoad.GetSprite(spriteName);
        if (data == null)
        {
            ZGLog.LogError("Sprite Data is null");
            return null;
        }

        return data;
    }

    public static ZGExcelData_Trap[] GetTrapGroups()
    {
        if (_excelDataPrefab == null)
            _excelDataPrefab = ZGDataContainer.GetPrefab("ExcelData");

        if (_trapDBComponent == null)
            _trapDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_Trap>();

        return _trapDBComponent.GetTrapGroups();
    }

    public static ZGExcelData_Achivement[] GetAchivementsList()
    {
        if (_excelDataPrefab == null)
            _excelDataPrefab = ZGDataContainer.GetPrefab("ExcelData");

        if (_achiveDBComponent == null)
            _achiveDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_Achivement>();

        return _achiveDBComponent.GetAchivementsList();
    }

    public static ZGExcelData_Country[] GetCountryList()
    {
        if (_excelDataPrefab == null)
            _excelDataPrefab = ZGDataContainer.GetPrefab("ExcelData");

        if (_countryDBComponent == null)
            _countryDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_Country>();

        return _countryDBComponent.GetCountryList();
    }

    public static tagDaliyQuestData[] GetQuest(int lv)
    {
        if (_excelDataPrefab == null)
            _excelDataPrefab = ZGDataContainer.GetPrefab("ExcelData");

        if (_dailyQuestDBComponent == null)
            _dailyQuestDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_DailyQuest>();

        return _dailyQuestDBComponent.GetQuestInfo(lv);
    }

    public static tagZGTownDB GetTownDB(int townLv)
    {
        if (_excelDataPrefab == null)
            _excelDataPrefab = ZGDataContainer.GetPrefab("ExcelData");

        if (_dailyQuestTownDBComponent == null)
            _dailyQuestTownDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_DailyQuestTown>();

        return _dailyQuestTownDBComponent.Find(townLv);
    }

    /// <summary>
    /// Returns the FB quest loader's _dayQuest list as an array when isDayQuest is true, and its
    /// _allQuest list otherwise.
    /// </summary>
    public static ZGFBPopupQuestData[] GetFBQuest(bool isDayQuest)
    {
        if (_excelDataPrefab == null)
            _excelDataPrefab = ZGDataContainer.GetPrefab("ExcelData");

        if (_fbQuestDBComponent == null)
            _fbQuestDBComponent = _excelDataPrefab.GetComponent<ZGExcelLoader_FBQuest>();

        return isDayQuest ? _fbQuestDBComponent._dayQuest.ToArray() : _fbQuestDBComponent._allQuest.ToArray();
    }

    /// <summary>
    /// Adds the whole batch to the pending count before starting any coroutine, so the count cannot
    /// reach zero until every URL in this call has finished. Does nothing when no container exists.
    /// </summary>
    public static void LoadFriendTexture(string[] url)
    {
        if (_instance != null)
        {
            _friendTextureLeft += url.Length;
            for (int i = 0; i < url.Length; ++i)
                _instance.StartCoroutine(_instance.FriendTexture(url[i]));
        }
    }

    /// <summary>
    /// Downloads one URL unless it is already cached, copies the pixels into a new texture, and
    /// makes a sprite from it pivoted at the bottom centre. Every call decrements the pending
    /// counter, whether it downloaded, failed or found a cached entry. The call that brings the
    /// counter to zero unloads unused assets and sends the friend-list request through ZGWWW.
    /// </summary>
    public IEnumerator FriendTexture(string url)
    {
        yield return null;

        Texture2D tex = null;

        if (!_fbFriendTexture.ContainsKey(url))
        {
            var w = new WWW(url);
            yield return w;

            Texture2D wTex = (w.isDone && w.error == null) ? w.texture : null;
            // The key is checked again after the download, because another coroutine for the same
            // URL may have added it while this one waited; Dictionary.Add would throw on a
            // duplicate.
            if (wTex != null && !_fbFriendTexture.ContainsKey(url))
            {
                tex = new Texture2D(wTex.width, wTex.height);
                tex.SetPixels(wTex.GetPixels());
                tex.Apply();
                _fbFriendTexture.Add(url, tex);

                // Pivot (0.5, 0) places the sprite's origin at the middle of its bottom edge, and
                // the rect covers the full texture.
                Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0f));
                _fbFriendSprite.Add(url, sp);
            }
            w.Dispose();
        }
        // For example, three URLs raise the count from 0 to 3; the third coroutine to finish
        // brings it back to 0 and runs the cleanup and request.
        if (--_friendTextureLeft == 0)
        {
            Resources.UnloadUnusedAssets();

            ZGWWW.Connect(ZGWWW._getFBFriendListData);
        }
    }

    /// <summary>
    /// Returns null when the URL has not finished downloading or its download failed.
    /// </summary>
    public static Texture GetFriendTexture(string url)
    {
        Texture2D tex = null;
        _fbFriendTexture.TryGetValue(url, out tex);
        return tex;
    }

    public static Sprite GetFriendSprite(string url)
    {
        Sprite sp = null;
        _fbFriendSprite.TryGetValue(url, out sp);
        return sp;
    }
}

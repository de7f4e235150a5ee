/*
 * Town NPC that routes its setup and its hits to a shared handler object chosen by _objectTYpe.
 * The handlers are static, so all NPCs of one type share one instance, and Init points that
 * instance at the NPC initialised most recently. Both Awake and OnEnable call Init, so setup runs
 * on creation and again on every re-enable. Hit runs the handler's Action and then credits a
 * daily-quest talk.
 */
using UnityEngine;

public class ZGTownNPC : ZGMonster
{
    #region Variable

    [HideInInspector]
    public ZGLinkNpcNameData _npcNameUI = null;

    /// <summary>
    /// Selects the handler; a value with no case below gets no Init and no Action.
    /// </summary>
    public BLOCK_OBJECT _objectTYpe = BLOCK_OBJECT.WARP;
    /// <summary>
    /// Key passed to ZGLocalize.NPCTalk for this NPC's talk text.
    /// </summary>
    public string NPC_ID = string.Empty;
    /// <summary>
    /// Vertical offset passed to the talk bubble.
    /// </summary>
    public float _talkYOffset = 1.0f;

    /// <summary>
    /// Static: shared by every NPC of this type, and holding only the last NPC passed to Init.
    /// </summary>
    static ZGTownNPCBase_WARP _warpProcess = new ZGTownNPCBase_WARP();
    static ZGTownNPCBase_RANK _rankProcess = new ZGTownNPCBase_RANK();
    static ZGTownNPCBase_TIP _tipProcess = new ZGTownNPCBase_TIP();
    static ZGTownNPCBase_UPGRADE_SHOP _upgradeShopProcess = new ZGTownNPCBase_UPGRADE_SHOP();
    static ZGTownNPCBase_ACHIVEMENT _achivementProcess = new ZGTownNPCBase_ACHIVEMENT();
    static ZGTownNPCBase_PRESENT _presentProcess = new ZGTownNPCBase_PRESENT();
    static ZGTownNPCBase_GAMBLE _gambleProcess = new ZGTownNPCBase_GAMBLE();
    static ZGTownNPCBase_QUEST _questProcess = new ZGTownNPCBase_QUEST();
    static ZGTownNPCBase_EVENT _eventProcess = new ZGTownNPCBase_EVENT();
    static ZGTownNPCBase_MANAGER _managerProcess = new ZGTownNPCBase_MANAGER();
    static ZGTownNPCBase_HeartAngel _heartAngelProcess = new ZGTownNPCBase_HeartAngel();
    #endregion

    #region Main
    void Awake()
    {
        _thisTRS = transform;

        switch (_objectTYpe)
        {
            case BLOCK_OBJECT.WARP: _warpProcess.Init(this); break;
            case BLOCK_OBJECT.RANK: _rankProcess.Init(this); break;
            case BLOCK_OBJECT.TIP: _tipProcess.Init(this); break;
            case BLOCK_OBJECT.UPGRADE_SHOP: _upgradeShopProcess.Init(this); break;
            case BLOCK_OBJECT.ACHIVEMENT: _achivementProcess.Init(this); break;
            case BLOCK_OBJECT.PRESENT: _presentProcess.Init(this); break;
            case BLOCK_OBJECT.GAMBLE: _gambleProcess.Init(this); break;
            case BLOCK_OBJECT.QUEST: _questProcess.Init(this); break;
            case BLOCK_OBJECT.EVENT: _eventProcess.Init(this); break;
            case BLOCK_OBJECT.MANAGER: _managerProcess.Init(this); break;
            case BLOCK_OBJECT.HEART_ANGEL: _heartAngelProcess.Init(this); break;
        }
    }

    void OnEnable()
    {
        // Unity calls OnEnable right after Awake on first activation, so Init runs twice at
        // startup.
        switch (_objectTYpe)
        {
            case BLOCK_OBJECT.WARP: _warpProcess.Init(this); break;
            case BLOCK_OBJECT.RANK: _rankProcess.Init(this); break;
            case BLOCK_OBJECT.TIP: _tipProcess.Init(this); break;
            case BLOCK_OBJECT.UPGRADE_SHOP: _upgradeShopProcess.Init(this); break;
            case BLOCK_OBJECT.ACHIVEMENT: _achivementProcess.Init(this); break;
            case BLOCK_OBJECT.PRESENT: _presentProcess.Init(this); break;
            case BLOCK_OBJECT.GAMBLE: _gambleProcess.Init(this); break;
            case BLOCK_OBJECT.QUEST: _questProcess.Init(this); break;
            case BLOCK_OBJECT.EVENT: _eventProcess.Init(this); break;
            case BLOCK_OBJECT.MANAGER: _managerProcess.Init(this); break;
            case BLOCK_OBJECT.HEART_ANGEL: _heartAngelProcess.Init(this); break;
        }
    }

    public override void Hit(int damage)
    {
        switch (_objectTYpe)
        {
            case BLOCK_OBJECT.WARP: _warpProcess.Action(); break;
            case BLOCK_OBJECT.RANK: _rankProcess.Action(); break;
            case BLOCK_OBJECT.TIP: _tipProcess.Action(); break;
            case BLOCK_OBJECT.UPGRADE_SHOP: _upgradeShopProcess.Action(); break;
            case BLOCK_OBJECT.ACHIVEMENT: _achivementProcess.Action(); break;
            case BLOCK_OBJECT.PRESENT: _presentProcess.Action(); break;
            case BLOCK_OBJECT.GAMBLE: _gambleProcess.Action(); break;
            case BLOCK_OBJECT.QUEST: _questProcess.Action(); break;
            case BLOCK_OBJECT.EVENT: _eventProcess.Action(); break;
            case BLOCK_OBJECT.MANAGER: _managerProcess.Action(); break;
            case BLOCK_OBJECT.HEART_ANGEL: _heartAngelProcess.Action(); break;
        }
        // Credited after the Action on every hit, whatever the type.
        ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.TALK, this);
    }
    static public void QuestStateRefresh()
    {
        // Refreshes the shared quest handler, i.e. the quest NPC it was last initialised with.
        if (_questProcess != null)
            _questProcess.StateRefresh();
    }

    /// <summary>
    /// NPC밑에 표시되는 NPC이름
    /// </summary>
	void LateUpdate()
    {
        if (_npcNameUI != null && ZGBlockManager._currentBlock != null)
        {
            // Shows the label only while this NPC's block is the left or right neighbour of the
            // current block, and hides it otherwise.
            if (ZGBlockManager._currentBlock._left == _thisTRS.parent || ZGBlockManager._currentBlock._right == _thisTRS.parent)
                _npcNameUI.Show(Camera.main, ZGUIManager._instance._uiCamera);
            else
                _npcNameUI.HIde();
        }
    }
    #endregion
}

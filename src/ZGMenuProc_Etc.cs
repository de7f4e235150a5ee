/*
 * Runs a main-menu camera drift, buttons that slide when pressed, and a base menu type that swaps
 * two object sets and can pause time, with a shop/upgrade menu and a pause menu built on it.
 * ZGMenuProc.Open hides _closeObjectList, shows _openObjectList, runs the subclass's OpenProcess,
 * then may set Time.timeScale to 0; Close reverses both lists and always sets timeScale back to 1.
 * The shop menu rebuilds its scroll grid on every open, then over three frames lays it out,
 * centers one slot and fills the purchase panel from that slot's knight data through
 * ItemBuyRefresh. Its weapon section keeps the next cost encrypted in _needModey; EnchantWeapon
 * rolls the upgrade or evolve chance, spends the coins, then calls InitWeapon again to redraw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Moves a FollowCamera upward in a loop for the main menu background, taking control away from the
/// FollowCamera component while it plays.
/// </summary>
[System.Serializable]
public class MainMenuCameraAction
{

    /// <summary>
    /// Local position the camera snaps back to once it has risen past _endYPos.
    /// </summary>
    public Vector3 _initPos = Vector3.zero;
    /// <summary>
    /// Rise speed in units per second, since the coroutine scales it by Time.deltaTime.
    /// </summary>
    public float _moveSpd = 1f;
    public float _endYPos = 0f;
    public FollowCamera _followCamera;

    /// <summary>
    /// Needs _followCamera set; Play and Stop check it before the coroutine ever reads this.
    /// </summary>
    private Transform _cameraTRS
    {
        get { return _followCamera.transform; }
    }

    private bool _isPlay = false;
    private Coroutine _action;

    /// <summary>
    /// The caller's MonoBehaviour hosts the coroutine, because this serializable class is not a
    /// component and cannot start one itself.
    /// </summary>
    public void Play (MonoBehaviour mono)
    {
        if (_followCamera != null)
        {
            _isPlay = true;
            // The FollowCamera component is disabled so its own update doesn't fight the position
            // set by the loop; Stop turns it back on.
            _followCamera.enabled = false;
            // A loop still running from an earlier Play is stopped, so only one moves the camera.
            if (_action != null) { mono.StopCoroutine(_action); }
            _action = mono.StartCoroutine(Action_UI_FollowCamera());
        }
    }

    /// <summary>
    /// Clearing _isPlay ends the coroutine on its next frame; a Play before then stops it.
    /// </summary>
    public void Stop (MonoBehaviour mono)
    {
        if (_followCamera != null)
        {
            _followCamera.enabled = true;
            _isPlay = false;
        }
    }


    /// <summary>
    /// Each frame the camera first wraps to _initPos if its local y is above _endYPos, then moves
    /// up by _moveSpd * deltaTime. With _moveSpd 1 at 60 frames per second that is about 0.0167
    /// units a frame, so the camera can pass _endYPos by up to one step before the next frame's
    /// check resets it.
    /// </summary>
    IEnumerator Action_UI_FollowCamera()
    {
        while (_isPlay)
        {
            if (_cameraTRS.localPosition.y > _endYPos)
            {
                _cameraTRS.localPosition = _initPos;
            }

            // Translate uses the camera's own space by default, so it rises along the camera's
            // local up axis while the wrap check reads localPosition in the parent's space.
            _cameraTRS.Translate(Vector3.up * Time.deltaTime * _moveSpd);
            yield return null;
        }
    }
}
/// <summary>
/// A menu button that slides its target 50 units sideways while held and calls a stored handler
/// when clicked.
/// </summary>
[System.Serializable]
public class MainMenuButton
{

    public delegate void ZGButtonProcess ();
    /// <summary>
    /// Init assigns with '=', so it replaces any handler set before rather than adding another.
    /// </summary>
    private event ZGButtonProcess _proc;
    public MAIN_MENU_BUTTON TYPE;

    /// <summary>
    /// Both positions stay at zero until Init runs, so Init must come before any Press or Release,
    /// or the target would tween to the local origin.
    /// </summary>
    private Vector3 _initPos = Vector3.zero;
    private Vector3 _movePos = Vector3.zero;
    public bool _isLeft = false;

    public Transform _target;


    /// <summary>
    /// Records the target's current local position as the rest point and derives the pressed point
    /// from it. Example: a target at x = 200 with _isLeft true gets a pressed x of 250; with
    /// _isLeft false it gets 150.
    /// </summary>
    public void Init (ZGButtonProcess proc)
    {
        this._proc = proc;
        this._movePos = this._initPos = this._target.localPosition;
        this._movePos.x = this._isLeft ? this._movePos.x + 50f : this._movePos.x - 50f;
    }

    /// <summary>
    /// Pause and the GAME_END_POPUP2 to GAME_END_POPUP6 buttons stay still; every other type tweens
    /// to the pressed point in 0.05 seconds.
    /// </summary>
    public void Press ()
    {
        switch (TYPE)
        {
            case MAIN_MENU_BUTTON.PAUSE:
            case MAIN_MENU_BUTTON.GAME_END_POPUP2:
            case MAIN_MENU_BUTTON.GAME_END_POPUP3:
            case MAIN_MENU_BUTTON.GAME_END_POPUP4:
            case MAIN_MENU_BUTTON.GAME_END_POPUP5:
            case MAIN_MENU_BUTTON.GAME_END_POPUP6:
                break;
            default: TweenPosition.Begin(this._target.gameObject, 0.05f, this._movePos); break;
        }
    }

    /// <summary>
    /// The mirror of Press: the same button types are skipped and the rest tween back to the
    /// position captured by Init.
    /// </summary>
    public void Release ()
    {
        switch (TYPE)
        {
            case MAIN_MENU_BUTTON.PAUSE:
            case MAIN_MENU_BUTTON.GAME_END_POPUP2:
            case MAIN_MENU_BUTTON.GAME_END_POPUP3:
            case MAIN_MENU_BUTTON.GAME_END_POPUP4:
            case MAIN_MENU_BUTTON.GAME_END_POPUP5:
            case MAIN_MENU_BUTTON.GAME_END_POPUP6:
                break;
            default: TweenPosition.Begin(this._target.gameObject, 0.05f, this._initPos); break;
        }
    }

    /// <summary>
    /// The handler runs before the click sound, and the sound plays even when no handler was set.
    /// </summary>
    public void Click ()
    {
        if (this._proc != null)
        {
            this._proc.Invoke();
        }

        ZGSoundMgr.PlaySound("click_2");
    }
}
/// <summary>
/// Base menu: a pair of object lists switched on and off together, with a hook for the subclass's
/// opening work.
/// </summary>
[System.Serializable]
public abstract class ZGMenuProc
{
    /// <summary>
    /// Objects hidden on Open and shown again on Close; Open and Close index this and
    /// _openObjectList directly, so both arrays must exist, though null entries are skipped.
    /// </summary>
    public GameObject[] _closeObjectList;
    public GameObject[] _openObjectList;
    /// <summary>
    /// Only decides whether Open freezes time; Close sets Time.timeScale to 1 either way.
    /// </summary>
    public bool _openTimeScaleZero = true;

    public abstract void OpenProcess();

    public void Open ()
    {
        for (int i = 0; i < this._closeObjectList.Length; i++)
        {
            if (this._closeObjectList[i] != null)
            {
                this._closeObjectList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < this._openObjectList.Length; i++)
        {
            if (this._openObjectList[i] != null)
            {
                this._openObjectList[i].gameObject.SetActive(true);
            }
        }

        // OpenProcess runs after the lists are switched, so the subclass sees its own objects
        // already active when it builds content into them.
        OpenProcess();

        if (this._openTimeScaleZero)
        {
            Time.timeScale = 0f;
        }
    }

    /// <summary>
    /// Switches every object of a proc's list, as Open and Close do; a menu opened over another
    /// proc's popup hides and shows that popup's list with it.
    /// </summary>
    protected static void SetActiveList(GameObject[] list, bool isActive)
    {
        // A null list is accepted here and simply does nothing, unlike the arrays read by Open and
        // Close.
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] != null)
            {
                list[i].SetActive(isActive);
            }
        }
    }

    /// <summary>
    /// Removes Close from the escape-key handlers first, so procs that registered Close as their
    /// escape handler, as the pause menu does, are cleaned up no matter how the menu was closed.
    /// </summary>
    public void Close ()
    {
        ZGUIManager.PopEscapeObject(Close);

        for (int i = 0; i < this._closeObjectList.Length; i++)
        {
            if (this._closeObjectList[i] != null)
            {
                this._closeObjectList[i].gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < this._openObjectList.Length; i++)
        {
            if (this._openObjectList[i] != null)
            {
                this._openObjectList[i].gameObject.SetActive(false);
            }
        }
        // Restores normal time unconditionally, including for menus opened with _openTimeScaleZero
        // false.
        Time.timeScale = 1f;
    }
}
/// <summary>
/// The character shop and weapon upgrade menu. Opening it rebuilds the slot grid and the weapon
/// panel; centering a slot picks which purchase controls are shown.
/// </summary>
[System.Serializable]
public class ZGMenuProc_Change : ZGMenuProc
{
    /// <summary>
    /// Decides what ShopClose does afterwards; only DIE has an effect, reopening the replay popup.
    /// </summary>
    public enum SHOP_OPEN_TYPE
    {
        BUTTON,
        NPC,
        DIE
    }

    /// <summary>
    /// Order matters: onCenter is hooked before slots exist so later centering reaches ClickItem,
    /// old slots are destroyed before new ones are made, and the shop slots are created before the
    /// character slots so they come first in the grid's child order.
    /// </summary>
    public override void OpenProcess()
    {
        ZGNewbiePopupUI.SetDayStartPackage();

        this._centerOnChildForCharacterSlot.onCenter = ClickItem;
        DeleteSlot();
        MakeShop();
        MakeSlot();

        // The layout coroutine runs on the game's global MonoBehaviour because this class is not a
        // component; it finishes over the next three frames, after the rest of OpenProcess.
        ZGGamePlay.INSTANCE.StartCoroutine(GridSort());

        InitWeapon();
        FuncManager.OpenStore();

        // ShopClose is pushed as the escape handler here and popped again at the end of ShopClose.
        ZGUIManager.SetEscapeObject(ShopClose);
    }

    public UICenterOnChild _centerOnChildForCharacterSlot;
    public UIScrollView _scrollView;
    public UIGrid _grid;
    public GameObject _readyButtonObj = null;
    public GameObject _buyButtonObj = null;
    public GameObject _coinBuyButtonObj = null;
    public GameObject _angleBuyLabelObj = null;

    public UILabel _moneyLabel;
    public UILabel _coinLabel;
    public UILabel _percentLabel;

    public NGUILabelChange _nameLabelChange;
    public UILabel _nameLabelOption;

    [HideInInspector]
    public ZGCharacterSlot _clickSlot;
    [HideInInspector]
    public GameObject _currentObject;

    public ZGWeaponUpgradeEffect _effectScript;
    public GameObject _weaponButton;
    /// <summary>
    /// The slot GridSort clicks to center, chosen in MakeSlot.
    /// </summary>
    private UICenterOnClick _centerOnClick;

    public GameObject _coinObject;

    public Transform _gradeGrid;
    public Transform[] _gradeObject;

    public SHOP_OPEN_TYPE OPEN_TYPE;

    public GameObject _angelBuffRestoreObj = null;



    public void ShopOpen()
    {
        this.Open();
    }

    /// <summary>
    /// The DIE case opens the replay popup before this menu closes. Close only removes its own
    /// Close delegate from the escape stack, so the ShopClose delegate pushed by OpenProcess has to
    /// be popped separately.
    /// </summary>
    public void ShopClose()
    {
        switch (OPEN_TYPE)
        {
            case SHOP_OPEN_TYPE.BUTTON:
                break;
            case SHOP_OPEN_TYPE.DIE: ZGUIManager._instance._rePlay.Open(); break;
            default:
                break;
        }

        this.Close();
        ZGUIManager.PopEscapeObject(ShopClose);
    }


    /// <summary>
    /// 아이템이 Center로 변경 될떄 호출 되는 이벤트
    /// </summary>
    /// <param name="obj">ZGCharacterSlot 스크립트를 가지고 있는 오브젝트</param>
    public void ClickItem(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        // Centering the same slot again returns early, avoiding a second full ItemBuyRefresh for a
        // selection that hasn't changed.
        if (this._currentObject == obj)
        {
            return;
        }

        this._currentObject = obj;
        this._clickSlot = obj.GetComponent<ZGCharacterSlot>();
        ItemBuyRefresh();
    }

    /// <summary>
    /// Maps a cash product code to the price text shown on the buy button; any code not listed
    /// gives an empty string.
    /// </summary>
    public static string MoneyText (string cashCode)
    {
        switch (cashCode)
        {
            case "doublecoinbuff":
                return "2.99";
            case "character1000":
                return "0.99";
            case "character2000":
                return "1.99";
            case "character3000":
                return "2.99";
            case "character4000":
                return "3.99";
            case "character5000":
                return "4.99";
            case "character6000":
                return "5.99";
            case "character7000":
                return "6.99";
            case "character8000":
                return "7.99";
            case "character9000":
                return "8.99";
            case "character10000":
                return "9.99";





            case "newbie1":
                return "4.99";
            case "newbie2":
                return "9.99";


            case "limichar3000":
                return "2.99";
            case "limichar5000":
                return "4.99";
        }
        return string.Empty;
    }



    /// <summary>
    /// Shows the first 'grade' grade markers and shifts their parent left by half the spacing for
    /// each marker after the first, so the visible row stays centered. Example: grade 3 puts the
    /// grid at x = -(3 - 1) * 70 * 0.5 = -70; grade 1 leaves it at 0.
    /// </summary>
    public void GradeRefresh (int grade)
    {
        for (int i = 0; i < this._gradeObject.Length; i++)
        {
            this._gradeObject[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < grade; i++)
        {
            this._gradeObject[i].gameObject.SetActive(true);
        }

        this._gradeGrid.localPosition = Vector3.left * (grade - 1) * 70f * 0.5f;
    }

    /// <summary>
    /// Calls SetData again on every slot with that slot's own knight data, so the whole grid shows
    /// current state, then configures the name, option, grade and purchase controls for the
    /// centered slot only.
    /// </summary>
    public void ItemBuyRefresh()
    {
        Transform gridTransform = this._grid.transform;
        for (int i = 0; i < gridTransform.childCount; i++)
        {
            Transform child = gridTransform.GetChild(i);
            ZGCharacterSlot slot = child.GetComponent<ZGCharacterSlot>();

            if (slot != null)
            {
                slot.SetData(this._scrollView, slot._knightData);
            }
        }

        if (this._clickSlot != null)
        {
            string name = this._clickSlot._knightData.UI_NAME;
            name = ZGLocalize.Text(ZGLocalize.MyLanguge, name);
            string option = string.Empty;
            // The option text defaults to OPTION_1 alone, and becomes OPTION_1 and OPTION_2 joined
            // by a comma when the knight has a skill.
            option = ZGLocalize.Text(this._clickSlot._knightData.OPTION_1);

            if (this._clickSlot._knightData.SKILL != KNIGHT_SKILL.NONE)
            {
                option = string.Format("{0},{1}", ZGLocalize.Text(this._clickSlot._knightData.OPTION_1), ZGLocalize.Text(this._clickSlot._knightData.OPTION_2));
            }



            // Goes through the manager's shared _changeProc instead of this object to draw the
            // grade markers.
            ZGUIManager._instance._changeProc.GradeRefresh(this._clickSlot._knightData.GRADE);

            // Only on iPhone builds is the restore object switched, shown for a BUFF knight and
            // hidden otherwise; on other platforms it is left as it is.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (_angelBuffRestoreObj != null)
                {
                    if (this._clickSlot._knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.BUFF)
                    {
                        _angelBuffRestoreObj.SetActive(true);

                    }
                    else
                    {
                        _angelBuffRestoreObj.SetActive(false);
                    }
                }
            }




            // Picks one panel mode for the knight's attribute. Ready for default, limited or
            // newbie knights; coin buy or an empty panel for normal ones; coin or cash buy for
            // hidden ones; the angel label or a buy button for the buff; a fixed price for each
            // coin pack; and a hint for HIDE.
            switch (this._clickSlot._knightData.ATTRIBUTE)
            {
                case KNIGHT_ATTRIBUTE.DEFAULT:
                case KNIGHT_ATTRIBUTE.LIMITED:
                case KNIGHT_ATTRIBUTE.NEWBIE:
                    // Newbie knights get their use period added in brackets after the name.
                    if (this._clickSlot._knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.NEWBIE)
                    {
                        string time = string.Empty;
                        time = string.Format("{0}{1}", ZGLocalize.Text("ID_USE_PERIOD"), ZGNewbiePopupUI.GetLimitedDay_K056());

                        name = string.Format("{0} [{1}]", name, time);
                    }
                    SetReady(name, option);
                    break;
                case KNIGHT_ATTRIBUTE.NORMAL:
                    if (this._clickSlot._knightData.COIN > 0)
                    {
                        SetCoinBuy(name, this._clickSlot._knightData.COIN.ToString(), option);
                    }
                    else
                    {
                        this.SetEmpty(name, option);
                    }
                    break;
                // Hidden knights are drawn black through SendMessage. When a hidden knight has
                // neither a coin price nor a cash code, no panel setter is called for it.
                case KNIGHT_ATTRIBUTE.HIDDEN:
                    this._clickSlot.SendMessage("BlackColorCharacter");
                    if (this._clickSlot._knightData.COIN > 0)
                    {
                        this.SetCoinBuy(name, this._clickSlot._knightData.COIN.ToString(), option);
                    }
                    else if (!string.IsNullOrEmpty(this._clickSlot._knightData.CASH))
                    {
                        string money = MoneyText( this._clickSlot._knightData.CASH);
                        this.SetBuy(name, money, option);
                    }
                    break;
                case KNIGHT_ATTRIBUTE.BUFF:
                    // If the double coin buff is already active, the angel label is shown instead
                    // of a buy button.
                    if (ZGPlayerData._isCoinDoubleBuff)
                    {
                        this.SetAngel(this._clickSlot._knightData.UI_NAME, option, true);
                    }
                    else
                    {
                        this.SetBuy(this._clickSlot._knightData.UI_NAME, "90", option);
                    }
                    break;
                // The coin pack cases pass the raw UI_NAME and OPTION_1 rather than the localized
                // name and option built above.
                case KNIGHT_ATTRIBUTE.COIN1758_900:
                    this.SetBuy(this._clickSlot._knightData.UI_NAME, "30", this._clickSlot._knightData.OPTION_1);
                    break;
                case KNIGHT_ATTRIBUTE.COIN1758_4500:
                    this.SetBuy(this._clickSlot._knightData.UI_NAME, "150", this._clickSlot._knightData.OPTION_1);
                    break;
                case KNIGHT_ATTRIBUTE.COIN1758_9800:
                    this.SetBuy(this._clickSlot._knightData.UI_NAME, "300", this._clickSlot._knightData.OPTION_1);
                    break;
                case KNIGHT_ATTRIBUTE.COIN1758_15000:
                    this.SetBuy(this._clickSlot._knightData.UI_NAME, "450", this._clickSlot._knightData.OPTION_1);
                    break;
                case KNIGHT_ATTRIBUTE.COIN1758_30000:
                    this.SetBuy(this._clickSlot._knightData.UI_NAME, "890", this._clickSlot._knightData.OPTION_1);
                    break;
                case KNIGHT_ATTRIBUTE.COIN1758_50700:
                    this.SetBuy(this._clickSlot._knightData.UI_NAME, "1,490", this._clickSlot._knightData.OPTION_1);
                    break;
                case KNIGHT_ATTRIBUTE.COIN1758_101000:
                    this.SetBuy(this._clickSlot._knightData.UI_NAME, "2,990", this._clickSlot._knightData.OPTION_1);
                    break;
                case KNIGHT_ATTRIBUTE.HIDE:
                    // HIDE entries show the "ID_HINT" key as the name and the localized EFFECT
                    // text as the option.
                    this.SetEmpty("ID_HINT", ZGLocalize.Text(this._clickSlot._knightData.EFFECT));
                    break;
                default: this.SetEmpty(name, option); break;
            }
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount does not shrink during this loop
    /// and every child index stays valid.
    /// </summary>
    private void DeleteSlot()
    {

        Transform gridTransform = this._grid.transform;
        for (int i = 0; i < gridTransform.childCount; i++)
        {
            Transform child = gridTransform.GetChild(i);
            if (child != null)
            {
                GameObject.Destroy(child.gameObject);
                child = null;
            }
        }
    }

    /// <summary>
    /// Adds a slot for each knight in the group, skipping knights from a later season than
    /// ZGWWW.Season and limited or newbie knights the player doesn't own.
    /// </summary>
    private void MakeSlot()
    {
        ZGExcelData_Knight[] knightList = ZGDataContainer.GetKnightGroup();
        Transform gridTransform = this._grid.transform;
        Transform prefab = ZGDataContainer.GetPrefab("Character Slot");

        for (int i = 0; i < knightList.Length; i++)
        {
            if (knightList[i].SEASON > ZGWWW.Season)
            {
                continue;
            }


            if (knightList[i].ATTRIBUTE == KNIGHT_ATTRIBUTE.LIMITED && !ZGPlayerData.IsinCharacter(knightList[i].CODE))
            {
                continue;
            }

            if (knightList[i].ATTRIBUTE == KNIGHT_ATTRIBUTE.NEWBIE && !ZGPlayerData.IsinCharacter(knightList[i].CODE))
            {
                continue;
            }


            if (prefab != null)
            {
                Transform obj = GameObject.Instantiate(prefab);
                if (obj != null)
                {
                    obj.parent = gridTransform;
                    obj.localPosition = Vector3.zero;
                    obj.localScale = Vector3.one;

                    ZGCharacterSlot slot = obj.GetComponent<ZGCharacterSlot>();
                    if (slot != null)
                    {
                        slot.SetData(this._scrollView, knightList[i]);
                    }

                    // Index 0 of the knight list is the default slot to center, but only if that
                    // entry passed the filters; a slot for the player's current character
                    // overrides it, since it is checked after.
                    if (i == 0)
                    {
                        this._centerOnClick = obj.GetComponent<UICenterOnClick>();
                    }
                    if (knightList[i].CODE.Equals(ZGPlayer.player._playerData.CODE))
                    {
                        this._centerOnClick = obj.GetComponent<UICenterOnClick>();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds the buff slot, then seven coin pack slots, the loop running i from 0 through 6.
    /// </summary>
    private void MakeShop()
    {
        Transform gridTransform = this._grid.transform;

        Transform prefab = null;
        prefab = ZGDataContainer.GetPrefab("Character Slot_BUFF");
        Transform obj = GameObject.Instantiate(prefab);
        if (obj != null)
        {
            obj.parent = gridTransform;
            obj.localPosition = Vector3.zero;
            obj.localScale = Vector3.one;
        }


        for (int i = 0; i <= 6; i++)
        {
            string key = string.Empty;
            switch (i)
            {
                case 0: key = "Character quadarex Slot_COIN900" ; break;
                case 1: key = "Character quadarex Slot_COIN4500"; break;
                case 2: key = "Character quadarex Slot_COIN9800"; break;
                case 3: key = "Character quadarex Slot_COIN15000"; break;
                case 4: key = "Character quadarex Slot_COIN30000"; break;
                case 5: key = "Character quadarex Slot_COIN50700"; break;
                case 6: key = "Character quadarex Slot_COIN101000"; break;
            }
            prefab = ZGDataContainer.GetPrefab(key);

            obj = GameObject.Instantiate(prefab);
            if (obj != null)
            {
                obj.parent = gridTransform;
                obj.localPosition = Vector3.zero;
                obj.localScale = Vector3.one;
            }

        }
    }

    /// <summary>
    /// Waits a frame before each step: first so the slots destroyed by DeleteSlot are gone before
    /// Reposition lays out the grid, then so the scroll view resets against the new layout, then so
    /// the chosen slot is clicked and centered. ItemBuyRefresh runs at the end whether or not a
    /// slot was found to center.
    /// </summary>
    private IEnumerator GridSort()
    {
        yield return null;
        if (this._grid != null)
        {
            this._grid.Reposition();
        }
        yield return null;

        this._scrollView.ResetPosition();

        yield return null;

        if (this._centerOnClick != null)
        {
            this._centerOnClick.SendMessage("OnClick");
        }
        ItemBuyRefresh();
    }

    /// <summary>
    /// Hides every purchase control and shows only the name and option; SetBuy, SetCoinBuy,
    /// SetReady and SetAngel below each show one control and hide the others in the same way,
    /// skipping any reference left null.
    /// </summary>
    void SetEmpty (string name, string option)
    {
        if (this._readyButtonObj != null) { this._readyButtonObj.SetActive(false); }
        if (this._buyButtonObj != null) { this._buyButtonObj.SetActive(false); }
        if (this._moneyLabel != null) { this._moneyLabel.gameObject.SetActive(false); }
        if (this._coinBuyButtonObj != null) { this._coinBuyButtonObj.SetActive(false); }
        if (this._nameLabelChange != null) { this._nameLabelChange.Set(name); }
        if (this._nameLabelOption != null)
        {
            this._nameLabelOption.text = option;
        }
        if (this._angleBuyLabelObj != null) { this._angleBuyLabelObj.SetActive(false); }
    }

    /// <summary>
    /// Shows the buy button with the price text in the money label.
    /// </summary>
    void SetBuy (string name, string money, string option)
    {
        if (this._readyButtonObj != null) { this._readyButtonObj.SetActive(false); }
        if (this._buyButtonObj != null) { this._buyButtonObj.SetActive(true); }
        if (this._nameLabelOption != null)
        {
            this._nameLabelOption.text = option;
        }
        if (this._coinBuyButtonObj != null) { this._coinBuyButtonObj.SetActive(false); }
        if (this._moneyLabel != null)
        {
            this._moneyLabel.gameObject.SetActive(true);
            this._moneyLabel.text = money;
        }
        if (this._nameLabelChange != null) { this._nameLabelChange.Set(name); }
        if (this._angleBuyLabelObj != null) { this._angleBuyLabelObj.SetActive(false); }
    }

    /// <summary>
    /// Shows the coin buy button and puts the coin price in the coin label.
    /// </summary>
    void SetCoinBuy (string name, string money, string option)
    {
        if (this._readyButtonObj != null) { this._readyButtonObj.SetActive(false); }
        if (this._buyButtonObj != null) { this._buyButtonObj.SetActive(false); }
        if (this._nameLabelOption != null)
        {
            this._nameLabelOption.text = option;
        }
        if (this._coinBuyButtonObj != null) { this._coinBuyButtonObj.SetActive(true); }
        if (this._coinLabel != null)
        {
            this._coinLabel.text = money;
        }
        if (this._nameLabelChange != null) { this._nameLabelChange.Set(name); }
        if (this._angleBuyLabelObj != null) { this._angleBuyLabelObj.SetActive(false); }
    }

    /// <summary>
    /// Shows the ready button for a knight the player can already use.
    /// </summary>
    void SetReady (string name, string option)
    {
        if (this._readyButtonObj != null) { this._readyButtonObj.SetActive(true); }
        if (this._buyButtonObj != null) { this._buyButtonObj.SetActive(false); }
        if (this._coinBuyButtonObj != null) { this._coinBuyButtonObj.SetActive(false); }
        if (this._moneyLabel != null) { this._moneyLabel.gameObject.SetActive(false); }
        if (this._nameLabelChange != null) { this._nameLabelChange.Set(name); }
        if (this._nameLabelOption != null)
        {
            this._nameLabelOption.text = option;
        }
        if (this._angleBuyLabelObj != null) { this._angleBuyLabelObj.SetActive(false); }
    }

    /// <summary>
    /// isBuy decides whether the angel label is visible; every other purchase control is hidden.
    /// </summary>
    void SetAngel (string name, string option, bool isBuy)
    {
        if (this._readyButtonObj != null) { this._readyButtonObj.SetActive(false); }
        if (this._buyButtonObj != null) { this._buyButtonObj.SetActive(false); }
        if (this._coinBuyButtonObj != null) { this._coinBuyButtonObj.SetActive(false); }
        if (this._moneyLabel != null) { this._moneyLabel.gameObject.SetActive(false); }
        if (this._nameLabelChange != null) { this._nameLabelChange.Set(name); }
        if (this._nameLabelOption != null)
        {
            this._nameLabelOption.text = option;
        }
        if (this._angleBuyLabelObj != null) { this._angleBuyLabelObj.SetActive(isBuy); }
    }

    public UISprite _weaponSprite;
    public UILabel _enchantMoneyLabel;
    public NGUILabelChange _weaponNameLabel;

    public UILabel _weaponLevelLabelToName;
    public UILabel _weaponLevelLabel;

    /// <summary>
    /// Holds the current enchant cost in ObscuredInt's encrypted form; each read goes through
    /// ObscuredInt.Decrypt.
    /// </summary>
    private int _needModey;
    ZGExcelData_Weapon _weaponData;
    /// <summary>
    /// Recomputes the cost and success rate for the current weapon level, redraws the weapon panel,
    /// reinitialises the player at a chosen position and sends server data. OpenProcess calls it,
    /// and EnchantWeapon calls it after every attempt.
    /// </summary>
    void InitWeapon ()
    {
        //레벨이 5 미만이면 강화비용, 5 이상이면 진화비용
        this._weaponData = ZGPlayer.player._playerWeaponData;
        this._needModey = ObscuredInt.Encrypt(ZGPlayerData._wlevel >= 5 ? _weaponData.MONEY2 : _weaponData.MONEY1);
        int needPercent = ObscuredInt.Encrypt(ZGPlayerData._wlevel >= 5 ? _weaponData.EVOLVE_PERCENT : _weaponData.UPGRADE_PERCENT);

        string txt = ZGLocalize.Text("ID_RATE");

        // A rate of 100 or more shows no rate text. Example: level 3 with UPGRADE_PERCENT 70 shows
        // the "ID_RATE" text followed by " 70%".
        if (ObscuredInt.Decrypt(needPercent) >= 100)
        {
            this._percentLabel.text = string.Empty;
        }
        else
        {
            this._percentLabel.text =  txt + " " + ObscuredInt.Decrypt(needPercent) + "%";
        }
        this._enchantMoneyLabel.text = ObscuredInt.Decrypt(this._needModey).ToString();
        this._weaponNameLabel.Set(this._weaponData.NAME);
        this._weaponLevelLabelToName.text = MakeWeaponName(ZGPlayerData._wlevel, string.Empty);
        // The level figure shown is the weapon level plus the weapon's base DAMAGE.
        this._weaponLevelLabel.text = (ZGPlayerData._wlevel + this._weaponData.DAMAGE).ToString();

        string msg = ZGLog.Msg(this._weaponData.NUMBER.ToString(), ".", this._weaponData.NAME);
        this._weaponSprite.spriteName = msg;
        this._weaponSprite.MakePixelPerfect();
        this._weaponSprite.cachedTransform.localScale = Vector3.one * 15;

        ZGExcelData_Knight knightData = (ZGExcelData_Knight)ZGDataContainer.GetExcelData("Knight", ZGPlayer.player._playerData.CODE);
        Vector3 pos = ZGPlayer.player.cachedTransform.position;
        // Inside an upgrade shop block, the player is placed at the previous block's position
        // instead of its own.
        if (ZGBlockManager._currentBlock != null)
        {
            if (ZGBlockManager._currentBlock._blockObjectType == BLOCK_OBJECT.UPGRADE_SHOP)
            {
                pos = ZGBlockManager._beforeBlock._thisTRS.position;
            }
        }
        ZGPlayer.player.Init(knightData, ZGPlayer.player._playerWeaponData, pos);

        // When Verify returns true, an error log tagged "Upgrade" carrying the last knight and
        // weapon code is sent.
        bool iBack = ZGPacket_GetUserInfo.Verify(ZGPlayer.player._playerWeaponData.CODE, ZGPlayer.player._playerData.CODE);

        if (iBack)
        {
            ZGPacket_SetErrorLog errorLog = (ZGPacket_SetErrorLog)ZGWWW._errorLogData;
            errorLog.errorCODE = "Upgrade";
            errorLog.errorTEXT = string.Format("{0}/{1}", ZGPlayerData._last_knight, ZGPlayerData._wcode);
            ZGWWW.Connect(ZGWWW._errorLogData);
        }

        // A weapon with no NEXT_CODE cannot evolve further, so at level 5 the enchant button and
        // the rate label are hidden.
        if (string.IsNullOrEmpty(this._weaponData.NEXT_CODE) && ZGPlayerData._wlevel >= 5 && this._weaponButton != null)
        {
            this._weaponButton.SetActive(false);
            this._percentLabel.text = string.Empty;
        }

        ZGWWW.Connect(ZGWWW._setServerData);
    }

    string MakeWeaponName (int level, string name)
    {
        string result = ZGLog.Msg("+", level.ToString(), " ", name);
        return result;
    }

    /// <summary>
    /// Needs InitWeapon to have run, since it reads _needModey and _weaponData. With enough coins,
    /// below level 5 it rolls the upgrade chance and raises the level on success; at 5 or above it
    /// rolls the evolve chance when NEXT_CODE exists and resets the level to 0 on success. The cost
    /// is spent whether or not the roll succeeds.
    /// </summary>
    public void EnchantWeapon ()
    {
        bool isSuccess = true;
        bool isEvolveSuccess = true;
        if (ZGPlayerData._coin - ObscuredInt.Decrypt(this._needModey) >= 0)
        {
            if (ZGPlayerData._wlevel < 5)
            {
                // Random.Range with int arguments excludes the maximum, so this draws 1 to 100; a
                // percent of 30 succeeds on 30 of the 100 possible values.
                isSuccess = UnityEngine.Random.Range(1, 100 + 1) <= this._weaponData.UPGRADE_PERCENT;
                if (isSuccess)
                {
                    ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.UPGEADE);
                    ZGPlayerData._wlevel++;
                    this._effectScript.OnPlayAnimation(true);
                }
                else
                {
                    this._effectScript.OnPlayAnimation(false);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(this._weaponData.NEXT_CODE))
                {
                    isEvolveSuccess = UnityEngine.Random.Range(1, 100 + 1) <= this._weaponData.EVOLVE_PERCENT;
                    if (isEvolveSuccess) //진화 성공
                    {
                        ZGExcelData_Weapon newWeaponData = (ZGExcelData_Weapon)ZGDataContainer.GetExcelData("Weapon", this._weaponData.NEXT_CODE);
                        if (newWeaponData != null)
                        {
                            newWeaponData.Copy(this._weaponData);
                        }
                        ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.UPGEADE);
                        this._effectScript.OnPlayAnimation(true);
                        ZGPlayerData._wlevel = 0;
                    }
                    else
                    {
                        this._effectScript.OnPlayAnimation(false);
                    }
                }
            }
            ZGPlayerData._wcode = this._weaponData.CODE;
            // Coins are deducted after the roll, for a success, a failure, and for a level 5
            // weapon with no NEXT_CODE where no roll happens.
            ZGPlayerData._coin -= ObscuredInt.Decrypt(this._needModey);

            ZGExcelData_Achivement[] achievements = ZGDataContainer.GetAchivementsList();

            // Every UPGRADE achievement gets its count raised once per paid attempt, not only on
            // success.
            for (int i = 0; i < achievements.Length; i++)
            {
                if (achievements[i].TYPE == ACHIVEMENT_TYPE.UPGRADE)
                {
                    ZGPlayerData.AddQuestCnt(achievements[i]);
                }
            }

            AnalysticInfo.category = AnalysticInfo.Category.Consumption;
            AnalysticInfo.action = AnalysticInfo.Action.Upgrade;
            AnalysticInfo.label = AnalysticInfo.Label.None;
            AnalysticInfo.value = ObscuredInt.Decrypt(_needModey);

            FuncManager.Analystic();
        }
        else
        {
            ZGUIManager.OpenErrorPopup(ZGLocalize.Text("ID_NotEnoughCoin"), null);
        }

        // Runs whether or not the player could pay, so the cost, rate, labels and player data
        // always show the state after this attempt.
        InitWeapon();
    }

    [HideInInspector]
    public bool _isRePlayPopup;

    private static Dictionary<string, int> kb;
}

/// <summary>
/// Pause menu whose only opening step is making the escape key close it; Close removes that handler
/// again.
/// </summary>
[System.Serializable]
public class ZGMenuProc_Pause : ZGMenuProc
{
    public override void OpenProcess()
    {
        ZGUIManager.SetEscapeObject(Close);
    }
}

using UnityEngine;

/// <summary>
/// The option screen: sound, country flag, language, credits and help. It opens over the pause
/// menu (OpenInGameOption) or over the end popup (OpenDiePopupOption). _openType keeps which, so the
/// screen's one close button (ZGUIManager.Clk_ClosePauseOption) goes back to where it came from.
/// The language list is the ZGLanguageUI object, opened by the screen's language button
/// (ZGLanguageUI.OnOpen).
/// </summary>
[System.Serializable]
public class ZGMenuProc_Option : ZGMenuProc
{
    public UISprite _country;
    public GameObject _creditObject;
    public GameObject _helpObject;
    public GameObject _optionCloseObject;

    // 사운드 버튼
    public UISprite _sound;
    const string _soundOnSpriteName = "UI_Sound_ON";
    const string _soundOffSpriteName = "UI_Sound_OFF";

    // 도움말 페이지 (one object per page, in order)
    public GameObject[] _helpPages = new GameObject[0];
    int _helpIndex = 0;

    OPTION_IN_TYPE _openType = OPTION_IN_TYPE.MAINMENU;

    /// <summary>
    /// Shows the current settings. ZGUIManager.Clk_ChangeSound calls it again after each sound
    /// toggle.
    /// </summary>
    public override void OpenProcess()
    {
        if (this._sound != null)
        {
            this._sound.spriteName = ZGOPTION.SOUND ? _soundOnSpriteName : _soundOffSpriteName;
        }

        if (this._country != null)
        {
            this._country.spriteName = ZGOPTION.COUNTRY;
        }

        // The help opens on its first page the next time.
        if (this._helpObject == null || this._helpObject.activeSelf == false)
        {
            this._helpIndex = 0;
            ShowHelpPage();
        }
    }

    #region Help

    public void Next()
    {
        if (this._helpIndex < this._helpPages.Length - 1)
        {
            this._helpIndex++;
        }
        ShowHelpPage();
    }

    public void Prev()
    {
        if (this._helpIndex > 0)
        {
            this._helpIndex--;
        }
        ShowHelpPage();
    }

    private void ShowHelpPage()
    {
        for (int i = 0; i < this._helpPages.Length; i++)
        {
            if (this._helpPages[i] != null)
            {
                this._helpPages[i].SetActive(i == this._helpIndex);
            }
        }
    }

    #endregion

    #region In game (pause menu)

    /// <summary>
    /// Opened over the pause menu, which is hidden until the option closes. Time stays stopped.
    /// </summary>
    public void OpenInGameOption()
    {
        this._openType = OPTION_IN_TYPE.INGAME;

        SetActiveList(ZGUIManager._instance._pauseProc._openObjectList, false);
        SetActiveList(this._openObjectList, true);

        OpenProcess();
    }

    /// <summary>
    /// The option screen's close button. It closes the way the screen was opened.
    /// </summary>
    public void CloseInGameOption()
    {
        switch (this._openType)
        {
            case OPTION_IN_TYPE.DIEPOPUP:
                CloseDiepopupOption();
                return;
        }

        ZGUIManager.PopEscapeObject(CloseInGameOption);
        ZGSoundMgr.PlaySound("click_2");

        SetActiveList(this._openObjectList, false);
        SetActiveList(ZGUIManager._instance._pauseProc._openObjectList, true);

        this._openType = OPTION_IN_TYPE.MAINMENU;
    }

    #endregion

    #region End popup

    /// <summary>
    /// Opened over the end popup, which is hidden until the option closes.
    /// </summary>
    public void OpenDiePopupOption()
    {
        this._openType = OPTION_IN_TYPE.DIEPOPUP;

        SetActiveList(ZGUIManager._instance._rePlay._openObjectList, false);
        SetActiveList(this._openObjectList, true);

        OpenProcess();
    }

    public void CloseDiepopupOption()
    {
        ZGUIManager.PopEscapeObject(CloseDiepopupOption);
        ZGSoundMgr.PlaySound("click_2");

        SetActiveList(this._openObjectList, false);
        SetActiveList(ZGUIManager._instance._rePlay._openObjectList, true);

        this._openType = OPTION_IN_TYPE.MAINMENU;
    }

    #endregion
}

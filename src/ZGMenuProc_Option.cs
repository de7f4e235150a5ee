using UnityEngine;

/// <summary>
/// The option screen: sound, language, country flag, credits and help.
/// </summary>
[System.Serializable]
public class ZGMenuProc_Option : ZGMenuProc
{
    public UISprite _country;
    public GameObject _creditObject;
    public GameObject _helpObject;
    public GameObject _optionCloseObject;

    public override void OpenProcess()
    {
    }

    public void Next()
    {
    }

    public void Prev()
    {
    }

    public void OpenInGameOption()
    {
    }

    public void CloseInGameOption()
    {
    }

    public void OpenDiePopupOption()
    {
    }

    public void CloseDiepopupOption()
    {
    }
}

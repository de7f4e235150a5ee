using UnityEngine;

/// <summary>
/// The update prompt shown when the server's version is newer than the build
/// (ZGUIManager.VersionCheck). The game does not go on past it: the notices, the login reward and
/// the start package are skipped, so OK sends the player to the store and quits.
/// </summary>
[System.Serializable]
public class ZGMenuProc_Versioin : ZGMenuProc
{
    // 스토어 주소. {0} is the build's bundle id (ZGVersion.BundleID).
    public string _storeURL = "market://details?id={0}";

    public override void OpenProcess()
    {
        // No back-key entry: with nothing to go back to, Escape opens the quit popup.
    }

    public void OK()
    {
        ZGSoundMgr.PlaySound("click_2");

        Application.OpenURL(string.Format(this._storeURL, ZGVersion.BundleID));
        Application.Quit();
    }
}

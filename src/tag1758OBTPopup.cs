using UnityEngine;

/// <summary>
/// The publisher's open beta (OBT) notice, shown by ZGUIManager.VersionCheck before the OBT starts
/// ("ID_OBTSRT_POPUP") or after it ends ("ID_OBTEND_POPUP"). Either way the game cannot be played,
/// so OK quits. It takes no back-key entry: while _Group is on, Escape does nothing.
/// </summary>
[System.Serializable]
public class tag1758OBTPopup
{
    public GameObject _Group;
    public NGUILabelChange _label;

    public void OnOpen(string textID, bool isStart)
    {
        // isStart only picks the text, which the caller passes already.
        _label.Set(textID);
        _Group.SetActive(true);
    }

    public void Clk_OK()
    {
        ZGSoundMgr.PlaySound("click_2");
        Application.Quit();
    }
}

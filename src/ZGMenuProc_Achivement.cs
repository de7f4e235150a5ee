using UnityEngine;

/// <summary>
/// The achievement list: one slot per achievement of the sheet.
/// </summary>
[System.Serializable]
public class ZGMenuProc_Achivement : ZGMenuProc
{
    public override void OpenProcess()
    {
    }

    public void OpenPlay()
    {
    }

    public void Refresh()
    {
    }
}

using UnityEngine;

/// <summary>
/// The update prompt shown when the server's version is newer than the build.
/// </summary>
[System.Serializable]
public class ZGMenuProc_Versioin : ZGMenuProc
{
    public override void OpenProcess()
    {
    }

    public void OK()
    {
    }
}

using UnityEngine;

/// <summary>
/// The ranking screens: total, week and honor.
/// </summary>
[System.Serializable]
public class ZGMenuProc_Rank : ZGMenuProc
{
    public OPTION_IN_TYPE _openType = OPTION_IN_TYPE.MAINMENU;

    public override void OpenProcess()
    {
    }

    public void OpenDiePopupRank()
    {
    }

    public void CloseDiepopupRank()
    {
    }

    public void OpenTotalRank()
    {
    }

    public void OpenWeekRank()
    {
    }

    public void OpenHonor()
    {
    }

    public static string MakeWeekSubMessage(int week)
    {
        return string.Empty;
    }
}

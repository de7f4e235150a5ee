using UnityEngine;
using System;

/// <summary>
/// The end-of-run popup and the town's coin services.
/// </summary>
[System.Serializable]
public class ZGMenuProc_RePlay : ZGMenuProc
{
    public UILabel _score;
    public UILabel _best;
    public UILabel _coin;
    public ZGGambleUI _gambleUI;
    public NGUILabelChange _firestBtnLabel;

    public override void OpenProcess()
    {
    }

    public void RePlay()
    {
    }

    public void FirstButton()
    {
    }

    public void Gamble()
    {
    }

    public void GetCoin()
    {
    }

    public void ShareScore()
    {
    }

    public void MakeDateTime()
    {
    }

    public void SetLimitedEdition()
    {
    }

    public bool CheckedGetCoin
    {
        get { return false; }
    }

    public string GetFreeCoinText
    {
        get { return string.Empty; }
    }

    public static void GetCoinLabelDraw(Transform target, int coin)
    {
    }

    public static void GetCoinLabelDraw_MINUS(Transform target, int coin)
    {
    }
}

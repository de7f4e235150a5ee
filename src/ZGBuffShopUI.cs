using UnityEngine;
using System;

[System.Serializable]
public class tagBuffShopData
{
    public SHOP_BUFF SHOP_BUFF;
    public Vector3 _faceScl = Vector3.one;
    public Vector3 _facePos = Vector3.zero;
    public int _coinValue;
    public string local_ID = string.Empty;
}

public class ZGBuffShopUI : MonoBehaviour
{
    public GameObject _shop;

    public static void MakeData()
    {
    }

    public static TimeSpan isOpenTimeCheck(int stage)
    {
        return TimeSpan.Zero;
    }

    public void OnOpen()
    {
    }

    public void UpdateButton()
    {
    }

    public void CloseAction()
    {
    }

    public void Close()
    {
    }
}

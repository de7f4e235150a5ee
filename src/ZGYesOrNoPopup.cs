using UnityEngine;
using System;

public class ZGYesOrNoPopup : MonoBehaviour
{
    public void Open(string text, Action yes, Action no)
    {
    }
}

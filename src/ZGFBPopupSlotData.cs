/*
 * Holds one friend row's rank, picture URL, name, score, login ID and whether a coin may be sent.
 */
using UnityEngine;

public class ZGFBPopupSlotData
{
    public int Number = 0;
    public string URL = string.Empty;
    public string Name = string.Empty;
    public int Score = 0;
    
    public bool IsCOIN = true;
    
    public string LOGIN_ID = string.Empty;
}

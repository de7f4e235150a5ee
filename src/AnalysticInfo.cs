/*
 * Holds one analytics event in shared static fields. Callers set category, action, label and
 * value, and FuncManager.Analystic reads them to send the event. Nothing here resets the fields
 * after a send.
 */
using UnityEngine;

public static class AnalysticInfo
{
    // 음 이벤트 정보를 잡다.
    public static Category category = Category.None;
    public static AnalysticInfo.Action action = AnalysticInfo.Action.None;
    public static Label label = Label.None;
    /// <summary>
    /// Cast to long when sent, so the fraction is dropped: 2.9f goes out as 2.
    /// </summary>
    public static float value = 0.0f;

    /// <summary>
    /// A category of None makes Analystic send nothing. None in Action or Label is sent as an empty
    /// string.
    /// </summary>
    public enum Category
    {
        None,
        InApp,
        Consumption,
        Facebook,
        Notice_PopUp,
    }

    public enum Action
    {
        None,
        com_ixdeza_rol_30,
        com_ixdeza_rol_150,
        com_ixdeza_rol_300,
        com_ixdeza_rol_450,
        com_ixdeza_rol_890,
        com_ixdeza_rol_1490,
        com_ixdeza_rol_2990,
        com_ixdeza_rol_90,
        com_ixdeza_rol_120,
        Upgrade,
        Gamble,
        Revival,
        Buff,
        Invite,
        Send_Coin,
        Share,
        Like,
        Move,
        Close,
    }

    public enum Label
    {
        None,
        Normal,
        Premium,
        Inc_Attack,
        Jump2,
        Jump3,
        Jump4,
        Jump5,
        Jump6,
        Jump7,
        Jump8,
    }
}

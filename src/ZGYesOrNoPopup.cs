using UnityEngine;
using System;

/// <summary>
/// A question with Yes and No. The text is shown through NGUILabelChange (an id or a text already
/// localized); the back key answers No.
/// </summary>
public class ZGYesOrNoPopup : MonoBehaviour
{
    public NGUILabelChange _label;

    private Action _yesFunc;
    private Action _noFunc;

    public void Open(string text, Action yes, Action no)
    {
        _label.Set(text);
        _yesFunc = yes;
        _noFunc = no;
        base.gameObject.SetActive(true);
        ZGUIManager.SetEscapeObject(Clk_No);
    }

    public void Clk_Yes()
    {
        ZGSoundMgr.PlaySound("click_2");
        // The popup is closed before the answer runs, so the answer may open it again.
        Action yes = _yesFunc;
        Close();
        if (yes != null)
        {
            yes();
        }
    }

    public void Clk_No()
    {
        ZGSoundMgr.PlaySound("click_2");
        Action no = _noFunc;
        Close();
        if (no != null)
        {
            no();
        }
    }

    private void Close()
    {
        ZGUIManager.PopEscapeObject(Clk_No);
        base.gameObject.SetActive(false);
        _yesFunc = null;
        _noFunc = null;
    }
}

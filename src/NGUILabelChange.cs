using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class NGUILabelChangeItem
{
    public UILabel Label;
    // 로컬라이즈 ID
    public string LocalID = string.Empty;
}

/// <summary>
/// Shows ZGLocalize.Text of its LocalID on its label. The text is applied on Set, whenever the
/// object is enabled, and for every live label when the language changes (RefreshLabel). An id that
/// the sheet does not hold shows as itself, so plain text may be passed too.
/// </summary>
public class NGUILabelChange : MonoBehaviour
{
    static List<NGUILabelChange> _labels = new List<NGUILabelChange>();

    public NGUILabelChangeItem _item = new NGUILabelChangeItem();

    void Awake()
    {
        if (_item.Label == null)
        {
            _item.Label = GetComponent<UILabel>();
        }
        _labels.Add(this);
    }

    void OnEnable()
    {
        Refresh();
    }

    void OnDestroy()
    {
        _labels.Remove(this);
    }

    public void Set(string localID)
    {
        _item.LocalID = localID;
        Refresh();
    }

    public void Set(UILabel label, string localID)
    {
        _item.Label = label;
        Set(localID);
    }

    void Refresh()
    {
        if (_item.Label != null && !string.IsNullOrEmpty(_item.LocalID))
        {
            _item.Label.text = ZGLocalize.Text(_item.LocalID);
        }
    }

    public static void RefreshLabel(SystemLanguage language)
    {
        for (int i = 0; i < _labels.Count; i++)
        {
            if (_labels[i] != null)
            {
                _labels[i].Refresh();
            }
        }
    }
}

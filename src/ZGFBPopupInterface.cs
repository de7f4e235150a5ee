using UnityEngine;

/// <summary>
/// A tab of the Facebook popup: it opens into the popup, closes, and makes its list slots.
/// </summary>
public interface ZGFBPopupInterface
{
    void Open(ZGFBPopup popup);
    void Close();
    Transform MakeSlot();
}

using UnityEngine;

/// <summary>
/// The hearts of the HUD. The player's HEART_COUNT first hearts are full, the others empty.
/// </summary>
public class ZGHeartUI : MonoBehaviour
{
    public UISprite[] _heart;

    public void Refresh()
    {
        int count = ZGPlayer.player.HEART_COUNT;
        for (int i = 0; i < _heart.Length; i++)
        {
            _heart[i].fillAmount = i < count ? 1f : 0f;
        }
    }
}

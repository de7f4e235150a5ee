using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the block sprites on the "SpriteLoad" prefab and finds them by name.
/// </summary>
public class ZGSpriteLoad : MonoBehaviour
{
    public List<Sprite> _spriteList = new List<Sprite>();

    public Sprite GetSprite(string spriteName)
    {
        for (int i = 0; i < _spriteList.Count; i++)
        {
            if (_spriteList[i] != null && _spriteList[i].name.Equals(spriteName))
            {
                return _spriteList[i];
            }
        }

        ZGLog.LogError(ZGLog.Msg("[can not find the target] ", "ZGSpriteLoad => ", spriteName));
        return null;
    }
}

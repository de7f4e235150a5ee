/*
 * Keeps every registered ZGBlockColor in a static list and passes Change on to each one's Play.
 * Null is refused at Add, and Init empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ZGBlockColorManager
{
    private static List<ZGBlockColor> _list = new List<ZGBlockColor>();

    public static void Init()
    {
        _list.Clear();
    }

    public static void Add(ZGBlockColor BlockColordata)
    {
        if (BlockColordata != null)
        {
            _list.Add(BlockColordata);
        }
    }

    public static void Change(bool isActive)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            _list[i].Play(isActive);
        }
    }
}

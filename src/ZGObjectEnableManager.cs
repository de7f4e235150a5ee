/*
 * Keeps a static list of registered objects and sets all of them active or inactive together in
 * Change. Destroyed entries are skipped, and Init empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ZGObjectEnableManager {

    private static List<GameObject> _objectList = new List<GameObject>();

    public static void Init()
    {
        _objectList.Clear();
    }

    public static void Add(GameObject obj)
    {
        if (_objectList!=null)
        {
            _objectList.Add(obj);
        }
    }

    public static void Change(bool active)
    {
        for (int i = 0; i < _objectList.Count; i++)
        {
            if (_objectList[i] != null)
            {
                _objectList[i].SetActive(active);
            }
        }
    }
    



}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the animator controllers on the "CTRL Loader" prefab and finds them by name.
/// </summary>
public class ZGControllerLoad : MonoBehaviour
{
    public List<RuntimeAnimatorController> _controllerList = new List<RuntimeAnimatorController>();

    public RuntimeAnimatorController Find(string controllerName)
    {
        for (int i = 0; i < _controllerList.Count; i++)
        {
            if (_controllerList[i] != null && _controllerList[i].name.Equals(controllerName))
            {
                return _controllerList[i];
            }
        }

        ZGLog.LogError(ZGLog.Msg("[can not find the target] ", "ZGControllerLoad => ", controllerName));
        return null;
    }
}

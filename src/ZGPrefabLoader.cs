using UnityEngine;
using System.Collections.Generic;

public class ZGPrefabLoader : ZGLoaderBase
{
    Dictionary<string, Transform> _prefabList = new Dictionary<string, Transform>();

    public override void Init()
    {
        Debug.Log("Load ZGPrefabLoader");

        _prefabList.Clear();

        var prefabs = Resources.LoadAll("Prefab", typeof(Transform));
        if (prefabs != null)
        {
            foreach (Transform item in prefabs)
            {
                _prefabList.Add(item.name, item);
#if UNITY_EDITOR
                Debug.Log("ZGPrefabLoader : "+item.name + " 파일이 로드되었습니다.");
#endif
            }
        }
    }

    public Transform GetPrefab(string fileName)
    {
        Transform prefab = null;
        bool bCanFindKey = _prefabList.TryGetValue(fileName, out prefab);
        if (!bCanFindKey)
        {
            Debug.LogError( ZGLog.Msg(fileName, "key is null") );
        }
        else if (bCanFindKey && prefab == null)
        {
            Debug.LogError(ZGLog.Msg(fileName, "prefab is null"));
        }

        return prefab;
    }
}

using System;
using UnityEngine;

[Serializable]
public class ZGFBPopupBase : ZGFBPopupInterface
{
	public GameObject _target;

	public string _prefabName;

	public UIGrid _grid;

	protected ZGFBPopup _popup;

	public virtual void Open(ZGFBPopup popup)
	{
		_popup = popup;
		_target.SetActive(true);
	}

	public virtual void Close()
	{
		_target.SetActive(false);
	}

	public virtual Transform MakeSlot()
	{
		if (!string.IsNullOrEmpty(_prefabName))
		{
			Transform prefab = ZGDataContainer.GetPrefab(_prefabName);
			if (prefab != null)
			{
				Transform transform = UnityEngine.Object.Instantiate(prefab);
				if (transform != null)
				{
					transform.parent = _grid.transform;
					transform.localScale = Vector3.one;
					transform.localPosition = Vector3.zero;
				}
				return transform;
			}
			Debug.LogError("Fail Load prefab");
		}
		else
		{
			Debug.LogError("Empty prefabName");
		}
		return null;
	}
}

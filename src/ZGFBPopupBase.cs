/*
 * Serves as the shared base for the Facebook panel tabs. Open remembers the owning popup and shows
 * the tab root, and Close hides it. MakeSlot instantiates the named prefab under the grid at unit
 * scale and zero local position; it logs an error and returns null when the name is empty or the
 * prefab cannot be loaded.
 */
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
				Transform slotTRS = UnityEngine.Object.Instantiate(prefab);
				if (slotTRS != null)
				{
					slotTRS.parent = _grid.transform;
					slotTRS.localScale = Vector3.one;
					slotTRS.localPosition = Vector3.zero;
				}
				return slotTRS;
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

/*
 * Builds and shows a language-selection panel. On the first OnOpen, Make creates one slot per
 * entry of _languageList under the grid and sets _isMakeSlot, so later opens reuse those slots.
 * OnOpen registers OnClose as the escape handler, and OnClose pops it and hides the panel.
 */
using UnityEngine;
using System.Collections;

public class ZGLanguageUI : MonoBehaviour 
{
	public UIScrollView 	_scrollView;
	
	public Transform 		_slotPrefab;
	
	public bool				_isMakeSlot;
	
	public UIGrid			_grid;
	
	/// <summary>
	/// Slot order follows this array; Make creates one slot per entry.
	/// </summary>
	SystemLanguage[] _languageList = new SystemLanguage[]
	{
		SystemLanguage.Estonian,SystemLanguage.English
	};
	
	public void OnOpen()
	{
		if(!_isMakeSlot)
		{
			Make();
			_isMakeSlot = true;
		}
        gameObject.SetActive(true);

        ZGUIManager.SetEscapeObject(OnClose);
	}
	
	void Make()
	{
		for(int i = 0 ; i < _languageList.Length ; ++ i)
		{
			Transform slotTransform = Instantiate(_slotPrefab);
			
			if(slotTransform == null)
			{
				continue;
			}
			
			// Assigning parent keeps the world scale, so local scale is reset to one afterwards.
			slotTransform.parent = _grid.transform;
			slotTransform.localScale = Vector3.one;
			
			ZGLanguageSlot slot = slotTransform.GetComponent<ZGLanguageSlot>();
			
			if(slot != null)
			{
				slot.Init(this,_languageList[i]);
			}
		}
	}
	
   public void Refresh()
    {
        Transform grid = _grid.transform;
        // Calls Release on every grid child that has a ZGLanguageSlot; children without one are
        // skipped.
        for (int i = 0; i < grid.childCount; ++i)
        {
            Transform slotTransform = grid.GetChild(i);
            ZGLanguageSlot slot = slotTransform.GetComponent<ZGLanguageSlot>();
            if (slot != null)
            {
                slot.Release();
            }
        }
	}
	
	IEnumerator Reposition()
	{
		yield return null;
		
		_grid.Reposition();
	}
	
	public void OnClose()
    {
        ZGUIManager.PopEscapeObject(OnClose);
		gameObject.SetActive(false);
	}
}

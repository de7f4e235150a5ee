/*
 * Drives a quest popup with two tabs, each a ZGFBPopupQuesUILinker holding its button sprite, grid
 * and scroll view. Open requests the quest list from the server, and the reply selects the first
 * tab and then asks Facebook for the user's likes. Selecting a tab runs MenuChange, which points
 * the shared _grid, _currentUiLinker and the drag scroll view at that tab. It then either fills
 * the tab's grid with slots the first time or refreshes the slots already built, and records which
 * window is open.
 */
using UnityEngine;

[System.Serializable]
public class ZGFBPopupQuesUILinker
{
    public UISprite    _sprite;
    public UIGrid      _grid;
    public GameObject  _scrollView;
    /// <summary>
    /// Set once this tab's grid has been filled, so later visits refresh the existing slots instead
    /// of creating new ones.
    /// </summary>
    public bool        _isMakeSlot;
    public UIScrollView _scrollViewComponent;
}

[System.Serializable]
public class ZGFBPopupQuest : ZGFBPopupBase, ZGFBPopupInterface
{
    public ZGFBPopupQuesUILinker[] _uiLinker;

    private ZGFBPopupQuesUILinker _currentUiLinker;
    
    public UIDragScrollView _dragScrollView;
    
	public enum QUEST_TYPE : int
	{
		NONE = 0,
		DAY,
		ALL
	}
	
	private QUEST_TYPE _currentQuestType = QUEST_TYPE.NONE;
	
	public override void Open(ZGFBPopup popup)
	{
		popup._popupOpenWindow = ZGFBPopup.FBPopupOpenWindow.QUEST_DAY;
		base.Open(popup);
		
		ZGWWW.Connect(ZGWWW._getFBQuestListData);
		ZGWWW._getFBQuestListData._serverReceive = ServerReceive;
	}

    private void ServerReceive(Boomlagoon.JSON.JSONObject json)
    {
        // The first linker entry is treated as the day tab; selecting it builds or refreshes its
        // list using the counts just received from the server.
        SelectedMenu_Day(_uiLinker[0]._sprite);
        
        Facebook.Unity.FB.API("me?fields=likes", Facebook.Unity.HttpMethod.GET, _popup.LikeResult);       
    }

    private void MenuChange(UISprite sprite)
    {
        // Only the tab whose sprite matches stays highlighted and visible, and every other tab is
        // dimmed and hidden. If no sprite matches, _currentUiLinker keeps its previous value.
        for (int i = 0; i < _uiLinker.Length; i++)
        {
            if (_uiLinker[i]._sprite == sprite)
            {
                _uiLinker[i]._sprite.spriteName = "UI_FB_BTN_6";
                _uiLinker[i]._scrollView.SetActive(true);
                _grid = _uiLinker[i]._grid;
                _currentUiLinker = _uiLinker[i];
                _dragScrollView.scrollView = _uiLinker[i]._scrollViewComponent;
            }
            else
            {
                _uiLinker[i]._sprite.spriteName = "UI_FB_BTN_7";
                _uiLinker[i]._scrollView.SetActive(false);
            }
        }
    }
	public void SelectedMenu_Day(UISprite sprite)
	{
		MenuChange(sprite);

		if (!_currentUiLinker._isMakeSlot)
		{
			MakeQuestList(QUEST_TYPE.DAY);
		}
		else
		{
			RefreshQuestList(QUEST_TYPE.DAY);
		}
		
		_popup._popupOpenWindow = ZGFBPopup.FBPopupOpenWindow.QUEST_DAY;
	}
	
	public void SelectedMenu_Week(UISprite sprite)
	{
		MenuChange(sprite);

		if (!_currentUiLinker._isMakeSlot)
		{
			MakeQuestList(QUEST_TYPE.ALL);
		}
		else
		{
			RefreshQuestList(QUEST_TYPE.ALL);
		}
		
		_popup._popupOpenWindow = ZGFBPopup.FBPopupOpenWindow.QUEST_ALL;
	}


	private void MakeQuestList(QUEST_TYPE type)
	{
		// A request for the type that is already built does nothing.
		if(type == this._currentQuestType)
			return;

		ZGFBPopupQuestData[] data = ZGDataContainer.GetFBQuest(type == QUEST_TYPE.DAY);
		// When data is missing the tab is not marked as built, so the next selection tries again.
		if(data == null)
			return;

		for(int i=0; i<data.Length; i++)
		{
			Transform trans = MakeSlot();
			if(trans != null)
			{
				ZGFBPopupQuestSlot uiSlot = trans.GetComponent<ZGFBPopupQuestSlot>();
				// Each slot gets its own copy because SetUI overwrites CUR_CNT and IsComplete on
				// the object it receives.
				ZGFBPopupQuestData slotData = new ZGFBPopupQuestData();
				slotData.Copy(data[i]);
				
				if(uiSlot != null)
					uiSlot.SetUI(slotData);
			}
		}
		
		_grid.enabled = true;
		_grid.Reposition();
		
		_currentQuestType = type;
		
		_currentUiLinker._isMakeSlot = true;
	}
	
	public void RefreshQuestList(QUEST_TYPE type)
	{
		// Re-applies server progress to the slots already under the grid instead of rebuilding
		// them.
		int count = _grid.transform.childCount;
		for(int i=0; i<count; i++)
		{
			Transform trans = _grid.GetChild(i);
			if(trans != null)
			{
				ZGFBPopupQuestSlot uiSlot = trans.GetComponent<ZGFBPopupQuestSlot>();
		
				if(uiSlot != null)
				{
					uiSlot.Refresh();
				}
			}
		}
		
		_grid.enabled = true;
		_grid.Reposition();

		_currentQuestType = type;
	}
}

/*
 * Shows the friend ranking tab. Opening requests the friend list unless it is already loaded. The
 * response handler destroys the old rows and builds one slot per entry in ZGLogin._fBData. It
 * inserts the player's own row before the first friend whose score is below the player's best, or
 * at the end, and every row after the inserted own row is numbered one higher.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ZGFBPopupFriend : ZGFBPopupBase
{
	private bool _isLoaded;

	public List<ZGFBPopupSlotData> _slotDataList = new List<ZGFBPopupSlotData>();

	public List<ZGFBPopupSlot> _slotList = new List<ZGFBPopupSlot>();

	public override void Open(ZGFBPopup popup)
	{
		base.Open(popup);
		LoadFriendList();
		popup._popupOpenWindow = ZGFBPopup.FBPopupOpenWindow.FRIEND;
	}

	private void LoadFriendList()
	{
		if (!_isLoaded)
		{
			ZGWWW.Connect(ZGWWW._getFBFriendListData);
			ZGWWW._getFBFriendListData._serverReceive = FriendListServerReceive;
		}
	}

	private void FriendListServerReceive(Boomlagoon.JSON.JSONObject json)
	{
		Transform gridTRS = _grid.transform;
		for (int i = 0; i < gridTRS.childCount; i++)
		{
			UnityEngine.Object.Destroy(gridTRS.GetChild(i).gameObject);
		}
		_slotDataList.Clear();
		_slotList.Clear();
		bool myRowAdded = false;
		for (int j = 0; j < ZGLogin._fBData.Count; j++)
		{
			int rank = j + 1;
			// With friend scores 900 and 500 and a best of 700, the friends show as ranks 1 and 3
			// and the own row as rank 2. On a tie the own row goes after that friend, because the
			// comparison is strict.
			if (ZGPlayerData._best > ZGLogin._fBData[j].SCORE && !myRowAdded)
			{
				MyMake(rank, ZGPlayerData._best);
				myRowAdded = true;
			}
			Transform slotTRS = MakeSlot();
			if (slotTRS == null)
			{
				// A friend whose slot cannot be made is skipped, but the following ranks still
				// advance by list index.
				continue;
			}
			ZGFBPopupSlot component = slotTRS.GetComponent<ZGFBPopupSlot>();
			if (component != null)
			{
				ZGFBPopupSlotData slotData = new ZGFBPopupSlotData();
				slotData.Number = myRowAdded ? rank + 1 : rank;
				slotData.Score = ZGLogin._fBData[j].SCORE;
				slotData.Name = ZGLogin._fBData[j].NAME;
				slotData.URL = ZGLogin._fBData[j].URL;
				slotData.IsCOIN = ZGLogin._fBData[j].IsCOIN;
				slotData.LOGIN_ID = ZGLogin._fBData[j].LOGIN_ID;
				_slotDataList.Add(slotData);
				component.SetUI(slotData);
				_slotList.Add(component);
			}
		}
		if (!myRowAdded)
		{
			// The own row goes last at Count + 1, which is rank 1 when there are no friends.
			MyMake(ZGLogin._fBData.Count + 1, ZGPlayerData._best);
			myRowAdded = true;
		}
		_grid.enabled = true;
		_grid.Reposition();
	}

	private void MyMake(int rank, int scroe)
	{
		Transform slotTRS = MakeSlot();
		if (slotTRS != null)
		{
			ZGFBPopupSlot component = slotTRS.GetComponent<ZGFBPopupSlot>();
			if (component != null)
			{
				component.SetMyUI(rank, scroe);
			}
		}
	}
}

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
		Transform transform = _grid.transform;
		for (int i = 0; i < transform.childCount; i++)
		{
			UnityEngine.Object.Destroy(transform.GetChild(i).gameObject);
		}
		_slotDataList.Clear();
		_slotList.Clear();
		bool flag = false;
		for (int j = 0; j < ZGLogin._fBData.Count; j++)
		{
			int num = j + 1;
			if (ZGPlayerData._best > ZGLogin._fBData[j].SCORE && !flag)
			{
				MyMake(num, ZGPlayerData._best);
				flag = true;
			}
			Transform transform2 = MakeSlot();
			if (!(transform2 != null))
			{
				continue;
			}
			ZGFBPopupSlot component = transform2.GetComponent<ZGFBPopupSlot>();
			if (component != null)
			{
				ZGFBPopupSlotData zGFBPopupSlotData = new ZGFBPopupSlotData();
				zGFBPopupSlotData.Number = (flag ? (num + 1) : num);
				zGFBPopupSlotData.Score = ZGLogin._fBData[j].SCORE;
				zGFBPopupSlotData.Name = ZGLogin._fBData[j].NAME;
				zGFBPopupSlotData.URL = ZGLogin._fBData[j].URL;
				zGFBPopupSlotData.IsCOIN = ZGLogin._fBData[j].IsCOIN;
				zGFBPopupSlotData.LOGIN_ID = ZGLogin._fBData[j].LOGIN_ID;
				_slotDataList.Add(zGFBPopupSlotData);
				component.SetUI(zGFBPopupSlotData);
				_slotList.Add(component);
			}
		}
		if (!flag)
		{
			MyMake(ZGLogin._fBData.Count + 1, ZGPlayerData._best);
			flag = true;
		}
		_grid.enabled = true;
		_grid.Reposition();
	}

	private void MyMake(int rank, int scroe)
	{
		Transform transform = MakeSlot();
		if (transform != null)
		{
			ZGFBPopupSlot component = transform.GetComponent<ZGFBPopupSlot>();
			if (component != null)
			{
				component.SetMyUI(rank, scroe);
			}
		}
	}
}

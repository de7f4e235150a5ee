/*
 * Adds the login reward to the outgoing JSON. On reward day 2 it sends the item code from GetCODE
 * with a count of 0; on any other day it sends "COIN" with the amount from GetCoin. On completion
 * it opens a popup by message key.
 */
using UnityEngine;

public class ZGPacket_SetLoginRewardData : ZGPacket
{
	public ZGPacket_SetLoginRewardData()
	{
	}

	protected override void SetField(Boomlagoon.JSON.JSONObject json)
	{
		base.SetField(json);
		if (ZGWWW.LoginReward.COIN_DAY == 2)
		{
			json.Add("LR_CODE", ZGWWW.LoginReward.GetCODE());
			json.Add("LR_CNT", 0.0);
		}
		else
		{
			json.Add("LR_CODE", "COIN");
			json.Add("LR_CNT", ZGWWW.LoginReward.GetCoin());
		}
	}

	protected override void Complete(Boomlagoon.JSON.JSONObject json)
	{
		base.Complete(json);
		ZGUIManager.OpenErrorPopup("ID_MAIL_CONFIRM", null);
	}
}

/*
 * Fills a rank row like its base, then rewrites the rank label from the rank and the week message
 * that ZGMenuProc_Rank.MakeWeekSubMessage gives for it, joined through ZGLog.Msg.
 */
using UnityEngine;


public class ZGRankSlot_Honor : ZGRankSlot
{

	public override void Init(ZGRankInfo rankInfo)
	{
		base.Init(rankInfo);

		//등수
		if(_rankLabel != null && rankInfo != null)
		{
			string weekMsg = ZGMenuProc_Rank.MakeWeekSubMessage(rankInfo.RANK);

			_rankLabel.text = ZGLog.Msg(rankInfo.RANK.ToString(),weekMsg);
		}
	
	}

}

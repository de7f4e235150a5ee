/*
 * Scrolls a one-line summary of the player's own rank leftward across a panel at _spd units per
 * unscaled second. The label restarts just past the right edge once it has fully left the left
 * edge; Init builds the text and puts it at that start.
 */
using UnityEngine;


public class ZGRankMySlot : MonoBehaviour
{
	public UIPanel _panel;
	public UILabel _label;

	public float _spd = 1;

	//슬롯을 움직여준다.
	private void Update()
	{
		float left = -(_panel.width * 0.5f);
		
		_label.cachedTransform.Translate(Vector3.left * _spd  * Time.unscaledDeltaTime);
		
		// For a 400-wide panel, the label resets when its x plus its width plus 10 drops below
		// -200.
		if(left > _label.cachedTransform.localPosition.x + _label.width + 10)
		{
			InitPos();
		}
	}

	private void InitPos()
	{
		Vector3 pos = Vector3.zero;
		
		pos.x = _panel.width * 0.5f + 8; 

		_label.cachedTransform.localPosition = pos;
	}

	public void Init(ZGRankInfo info)
	{

		string your = ZGLocalize.Text("ID_RANK_YOUR_RECORED");
		
		string rank = ZGLocalize.Text("ID_RANK");
		
		string top = ZGLocalize.Text("ID_RANK_YOUR_TOP");
		
		string yourResult = string.Empty;
		
		// With _checked_topRank the text shows the rank number. Otherwise it shows GetRankPercent
		// of the rank, and adds the "top" text only when the rank is above zero.
		if(ZGPlayerData._checked_topRank)
		{
			yourResult = ZGLog.Msg(your,info.SCORE.ToString(),"    ",rank,info.RANK.ToString());
		}
		else
		{
			if(info.RANK > 0)
			{
				yourResult = ZGLog.Msg(your,info.SCORE.ToString(),"    ",rank,top," ",ZGPacket_GetRank.GetRankPercent(info.RANK));
			}
			else
			{
                yourResult = ZGLog.Msg(your,info.SCORE.ToString(),"    ",rank,ZGPacket_GetRank.GetRankPercent(info.RANK));
			}
		}

		_label.text = yourResult;

		InitPos();
	}
}

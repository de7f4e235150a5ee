using UnityEngine;

/// <summary>
/// Last week's ranking present (ZGPacket_WeekRankPresent): the medal and the coins won. The server
/// has already put them in the mailbox's reward tab, so OK only closes the popup.
/// </summary>
public class ZGWeekRankPresent : MonoBehaviour
{
    public UISprite _medalSprite;
    public UILabel _coinLabel;

    const string _goldSpriteName = "UI_Medal_Gold";
    const string _silverSpriteName = "UI_Medal_Silver";
    const string _bronzeSpriteName = "UI_Medal_Bronze";

    public void Open(RANK_IndemnifyMedal medal, int coin)
    {
        switch (medal)
        {
            case RANK_IndemnifyMedal.GOLD: _medalSprite.spriteName = _goldSpriteName; break;
            case RANK_IndemnifyMedal.SILVER: _medalSprite.spriteName = _silverSpriteName; break;
            case RANK_IndemnifyMedal.BRONZE: _medalSprite.spriteName = _bronzeSpriteName; break;
        }
        // No medal (a coin only present) hides the medal.
        _medalSprite.gameObject.SetActive(medal != RANK_IndemnifyMedal.NONE);

        _coinLabel.text = string.Format("{0:n0}", coin);

        this.gameObject.SetActive(true);
        ZGUIManager.SetEscapeObject(Clk_OK);
    }

    public void Clk_OK()
    {
        ZGUIManager.PopEscapeObject(Clk_OK);
        ZGSoundMgr.PlaySound("click_2");
        this.gameObject.SetActive(false);
    }
}

/*
 * One day's entry in the login reward panel. Init shades and checks the days before COIN_DAY,
 * gives the button for day COIN_DAY the orange sprite and gives the rest gray. With COIN_DAY 3,
 * ONE to THREE are checked and FOUR is highlighted.
 */
using UnityEngine;

[System.Serializable]
public class ZGLoginRewardUI_Slot
{
    // days
    public enum WEEK_TYPE
    {
        ONE,
        TWO,
        THREE,
        FOUR,
        FIVE,
        SIX,
        SEVEN,
    }
    public WEEK_TYPE TYPE;

    private const string grayBTNname = "LoginReward_BTN6";
    private const string orangeBTNname = "LoginReward_BTN7";


    private ZGLoginRewardUI _ui;
    public GameObject _shadowObject;
    public GameObject _checkMark;

    public UISprite _buttonSprite;
    private TweenScale tweenScale;

    public void Init(ZGLoginRewardUI ui)
    {
        _ui = ui;

        int receiveDay = (int)TYPE;//수령할 날
        // shadow
		if (_shadowObject != null)
		{
			_shadowObject.SetActive(receiveDay < ZGWWW.LoginReward.COIN_DAY);
		}
        // ckack
		if (_checkMark != null)
		{
			_checkMark.SetActive(receiveDay < ZGWWW.LoginReward.COIN_DAY);
		}
        // Button
		if (_buttonSprite != null)
		{
			_buttonSprite.spriteName = receiveDay == ZGWWW.LoginReward.COIN_DAY ? orangeBTNname : grayBTNname;
		}
    }
    public void Click()
    {
        // A check mark that is already visible blocks a second upload. The mark pops in at three
        // times its size, shrinks to normal over 0.2 seconds, and then the tween calls Close on
        // the panel.
        if (_checkMark.activeSelf == false)
        {
            _checkMark.SetActive(true);
            _checkMark.transform.localScale = Vector3.one * 3.0f;
            _ui.UpLoad(this);

            tweenScale = TweenScale.Begin(_checkMark, 0.2f, Vector3.one);
            tweenScale.eventReceiver = _ui.gameObject;
            tweenScale.callWhenFinished = "Close";
        }
    }
}

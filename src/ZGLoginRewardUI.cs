/*
 * A seven-day login reward panel. Start hands each slot this panel. OnOpen shows the panel when
 * the server's login reward data allows it, and OnAutoOpen does this at most once per instance. A
 * click while unclaimed goes to today's slot, which uploads the claim and, after its check mark
 * tween, calls Close. Close's coroutine hides the panel one second later and marks the reward
 * claimed.
 */
using UnityEngine;
using System.Collections;

public class ZGLoginRewardUI : MonoBehaviour
{
    public	ZGLoginRewardUI_Slot[]	_slot;

	private	bool	_isAutoOpen;

	public	GameObject	_iconObject;

    private bool    _isClaimed;

    private bool _isButtonOpen;

	// Use this for initialization
	void Start ()
    {
        for (int i = 0; i < _slot.Length; i++)
        {
            _slot[i].Init(this);
        }
    }
    public void OnOpen()
    {
        if (ZGWWW.LoginReward._uiOpen)
        {
            this.gameObject.SetActive(true);
        }

		if (_iconObject != null)
		{
			// The icon stays visible while COIN_DAY is below 7.
			_iconObject.SetActive(ZGWWW.LoginReward.COIN_DAY < 7);
		}
        if (_isClaimed)
        {
            ZGUIManager.SetEscapeObject(ForceClose);
        }
    }

    public void Clk_IconOpen()
    {
        _isButtonOpen = true;
        this.gameObject.SetActive(true);
    }
    void OnDisable()
    {
        _isButtonOpen = false;
    }
	public	void	OnAutoOpen()
	{
		if (_isAutoOpen == false)
		{
			_isAutoOpen	= true;

			OnOpen();
		}
	}

    public void Click()
    {
        // When the panel was opened from the icon, a click only closes it; OnDisable clears this
        // mode.
        if (_isButtonOpen)
        {
            ForceClose();
            return;
        }

        if (_isClaimed == false)
        {
            for (int i = 0; i < _slot.Length; i++)
            {
                int idx = (int)_slot[i].TYPE;
                // Slot TYPE values run from 0 to 6, so COIN_DAY 2 clicks slot THREE and a COIN_DAY
                // of 7 matches no slot.
                if (idx == ZGWWW.LoginReward.COIN_DAY)
                {
                    _slot[i].Click();
                    break;
                }
            }
        }
        else
        {
            ForceClose();
        }
    }

    public void UpLoad(ZGLoginRewardUI_Slot slot)
    {
        ZGWWW.Connect(ZGWWW._setLoginRewardData);
    }

    void Close()
    {
        StartCoroutine(CloseCoroutine());
        
    }
    void ForceClose()
    {
        ZGUIManager.PopEscapeObject(ForceClose);
        this.gameObject.SetActive(false);
    }
    IEnumerator CloseCoroutine()
    {
        // _isClaimed is set only after this one-second wait, and from then on Click just closes the
        // panel.
        yield return new WaitForSeconds(1);
        this.gameObject.SetActive(false);
        _isClaimed = true;
    }
}

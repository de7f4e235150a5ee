/*
 * Renders one row of a friend ranking and lets the player send a coin to that friend. SetUI fills
 * in the number, name and score, and enables the send button only while the friend's IsCOIN flag
 * is set. SetMyUI reuses the row for the player's own rank with the button hidden. A click fetches
 * the server time and marks the friend's entry in the shared ZGLogin._fBData as sent. It then
 * refreshes the row, posts the send request and handles the numeric reply.
 */
using UnityEngine;
using System.Collections;

public class ZGFBPopupSlot : MonoBehaviour
{
	public UILabel			_numberLabel;
	public UILabel			_nameLabel;
	public UILabel			_scroeLabel;
	public UITexture		_texture;
	public UISprite			_lineSprite;
	public UIButton			_sendButton;

    private ZGFBPopupSlotData _data;
    public void SetUI(ZGFBPopupSlotData data)
    {
        _data = data;

        if (_data != null)
        {
            _numberLabel.text = _data.Number.ToString();
            _scroeLabel.text = string.Format("{0:n0}", _data.Score);
            _nameLabel.text = _data.Name;
            
            if(_data.IsCOIN)
            {
                _sendButton.normalSprite = "UI_FB_BTN_4";
				_sendButton.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                _sendButton.normalSprite = "UI_FB_BTN_5";
				_sendButton.GetComponent<BoxCollider>().enabled = false;
            }
            
            _sendButton.gameObject.SetActive(true);
            _lineSprite.spriteName = "UI_FB_base1";
            // Even numbers get a visible 0.21 alpha and odd numbers a near-invisible 0.003, which
            // stripes alternate rows; rank 4 is striped and rank 5 is not.
            _lineSprite.alpha = (_data.Number%2 == 0) ? 0.21f : 0.003f;
        }
    }
    
	public void SetMyUI(int rankNum, int score)
	{
		_sendButton.gameObject.SetActive(false);
		_numberLabel.text = rankNum.ToString();
		_scroeLabel.text = string.Format("{0:n0}", score);
		_nameLabel.text = EncryptedPlayerPrefs.GetString("NAME", "Guest");
		_lineSprite.alpha = 1f;
		_lineSprite.spriteName = "UI_FB_base2";
	}

	IEnumerator Start()
	{
	    // Waiting one frame lets a SetUI call made right after the slot is created set _data
	    // first. Without data the row shows the player's own picture, and if that URL is empty the
	    // texture is left unchanged.
	    yield return null;

	    if (_data != null)
	    {
	        _texture.mainTexture = ZGDataContainer.GetFriendTexture(_data.URL);
	    }
	    else if (!string.IsNullOrEmpty(ZGLogin._myPictureURL))
	    {
	        _texture.mainTexture = ZGDataContainer.GetFriendTexture(ZGLogin._myPictureURL);
	    }
	}

    public void Clk_Button()
    {
        // The loading indicator turned on here is turned off in ServerUploadCoroutine once the
        // request finishes.
        ZGUIManager.Loading(true, true);
        ZGFBPopup.GetServerTime(this, ServerUploadAction);
    }

    void ServerUploadAction(long serverSEC)
    {
        StartCoroutine(ServerUploadCoroutine(serverSEC));
    }

    IEnumerator ServerUploadCoroutine(long serverSEC)
    {
        // The friend is marked as sent and the row is refreshed before the request is made, which
        // disables the button at once. Only the first entry with a matching LOGIN_ID is changed.
        for (int i = 0; i < ZGLogin._fBData.Count; i++)
        {
            if (ZGLogin._fBData[i].LOGIN_ID.Equals(_data.LOGIN_ID))
            {
                ZGLogin._fBData[i].SAVE_SEC = serverSEC;
                _data.IsCOIN = ZGLogin._fBData[i].IsCOIN = false;
                Refresh();
                break;
            }
        }

        WWWForm wf = new WWWForm();
        string login_ID = EncryptedPlayerPrefs.GetString("LOGIN_ID");

        wf.AddField("login_id", login_ID);
        wf.AddField("name", EncryptedPlayerPrefs.GetString("NAME", "Guest"));
        wf.AddField("ID", ZGPacket_GetFBFriendListData.MakeID());
        wf.AddField("TM", ZGPacket_GetFBFriendListData.MakeTM());
        wf.AddField("SID", _data.LOGIN_ID);
        wf.AddField("AC", 1);

        string URL = ZGWWW.Get1758URL(URL_to_quadarex.URLTYPE.FRIEND_SEND_COIN);
        WWW w = new WWW(URL, wf);
        yield return w;
        ZGUIManager.Loading(false, false);

        // On a transport error nothing else happens, and the local sent state set above remains.
        if (!string.IsNullOrEmpty(w.error))
        {
        }
        else
        {
            // An empty body is treated as -4, so it takes the server-error branch.
            string sendResult = string.IsNullOrEmpty(w.text) ? "-4" : w.text;
            int serverRet = int.Parse(sendResult);

            switch (serverRet)
            {
                case -3:
                case -2:
                    ZGUIManager.OpenErrorPopup(ZGLocalize.Text("ID_FB_SEND_FULL"), null);
                    yield break;
                case -4:
                    Debug.LogError("서버에러?");
                    yield break;
                // Any other value counts as a successful send: it advances the coin quest and
                // reports the send to analytics.
                default:
            		ZGPacket_GetFBQuestListData.FBQuestPlay("Coin", true);
                    AnalysticInfo.category = AnalysticInfo.Category.Facebook;
                    AnalysticInfo.action = AnalysticInfo.Action.Send_Coin;
                    AnalysticInfo.label = AnalysticInfo.Label.None;
                    AnalysticInfo.value = 1.0f;

                    FuncManager.Analystic();
                    break;
            }
        }
    }
    
    public void Refresh()
    {
        SetUI(_data);
    }
}

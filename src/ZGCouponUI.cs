/*
 * Coupon-entry panel. Each time it is enabled, it clears its input and shows a localized
 * placeholder. It keeps the submitted text, and on OK a coroutine posts the login id and coupon to
 * the game server. The panel closes after the request finishes, whatever the result.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class ZGCouponUI : MonoBehaviour
{
    public UILabel _inputLabel;
    public UIInput _input;
    string _coupon = string.Empty;

    void OnEnable()
    {
        _input.value = _coupon = string.Empty;
        if (string.IsNullOrEmpty(_coupon))
        {
            _inputLabel.text = ZGLocalize.Text("ID_COUPON_INPUT");
            _inputLabel.alpha = 0.3f;
        }
    }

    public void InputSubmit()
    {
        _coupon = _inputLabel.text;
    }

    public void Clk_Close()
    {
        gameObject.SetActive(false);
    }

    public void Clk_OK()
    {
        StartCoroutine(ServerUpload());
    }

    IEnumerator ServerUpload()
    {
        ZGUIManager.Loading(true, true);

        WWWForm WF = new WWWForm();
        string login_ID = EncryptedPlayerPrefs.GetString("LOGIN_ID");
        WF.AddField("login_id", login_ID);
        WF.AddField("coupon_id", _coupon);

        string php = "Event/EnterCoupon.php";
        string URL = ZGWWW.GAME_SERVER(ZGDBInfoDataClass.GetData("php_path"), php);
        WWW w = new WWW(URL, WF);

        yield return w;
        // Waits two more seconds after the response arrives, so the loading indicator stays up at
        // least that long before any result is shown.
        yield return new WaitForSeconds(2f);

        if (string.IsNullOrEmpty(w.error))
        {
            JSONObject jsonObj = JSONObject.Parse(w.text);
            if (jsonObj != null)
            {
                int ret = (int)jsonObj.GetNumber("RetCode");
                // A RetCode of 0 means success. Any other code shows the server's RetMsg, looked
                // up as a localization key, in an error popup.
                if (ret == 0)
                {
                    string reword = jsonObj.GetString("REWORD");
                    if (!string.IsNullOrEmpty(reword))
                    {
                        if(ZGUIManager._instance != null)
                            ZGUIManager._instance.Clk_mailBox_Reword();
                    }
                }
                else
                {
                    string Msg = jsonObj.GetString("RetMsg");
                    ZGUIManager.OpenErrorPopup(ZGLocalize.Text(Msg), null);
                }
            }
        }
        else
            Debug.LogError(w.error);

        ZGUIManager.Loading(false);
        gameObject.SetActive(false);
    }
}

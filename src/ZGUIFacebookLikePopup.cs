/*
 * Fades one popup in and out through a static instance set in Awake. OnOpenPopup registers Clk_NO
 * as the escape handler, then opens. Open ignores calls while shown and picks its text from a
 * flag. Clk_NO fades out in 0.2 s, calls Close at the end and removes the handler. OK also opens a
 * web page.
 */
using UnityEngine;

public class ZGUIFacebookLikePopup : MonoBehaviour 
{
	public UIPanel _panel;
	public NGUILabelChange _textLabel;
	bool _close = false;
	#region instance
	static ZGUIFacebookLikePopup _instance = null;
	#endregion
	
	void Awake()
	{
		_instance = this;
		gameObject.SetActive(false);
	}
	
	public static void OnOpenPopup()
	{
		ZGUIManager.SetEscapeObject(_instance.Clk_NO);
		_instance.Open();
	}

	void Open()
	{
		if(gameObject.activeSelf)
		{
			return;
		}
		
		_close = false;
		
		_panel.alpha = 0;
		
		TweenAlpha tween = TweenAlpha.Begin(_panel.gameObject, 1.0f, 1);
		// Clears the finish callback so the fade-in cannot call Close from an earlier fade-out.
		tween.eventReceiver = null;
		tween.callWhenFinished = string.Empty;
		gameObject.SetActive(true);

		if(ZGPacket_FACEBOOK_COIN.FACE_BOOK_SEET_KNIGHT == false)
		{
			_textLabel.Set("ID_FACE_LIKE");
		}
		else
		{
			_textLabel.Set("ID_FACE_LIKE2");	
		}
	}
	
	public void Clk_OK()
	{
		Clk_NO();
		Application.OpenURL("https://www.facebook.com");
	}
	
	public void Clk_NO()
	{
		// Stops a second fade and a second pop of the escape handler.
		if(_close)
		{
			return;
		}
		_close = true;
		_panel.alpha = 1; 
		
		TweenAlpha tween = TweenAlpha.Begin(_panel.gameObject, 0.2f, 0);
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "Close";

		ZGUIManager.PopEscapeObject(Clk_NO);
	}	
	public void Close()
	{
		gameObject.SetActive(false);
	}
	/// <summary>
	/// On pause the popup closes at once without a fade.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			ZGUIManager.PopEscapeObject(Clk_NO);
			Close();
		}
	}
	
}

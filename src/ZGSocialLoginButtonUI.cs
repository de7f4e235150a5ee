/*
 * Shows the social login button state through one static instance set in Awake. LoginFail shows
 * the disconnected sprite and label, Login switches to the connecting look and starts the spinner,
 * and LoginComplete hides the button. The static methods read _instance, so Awake must have run
 * first.
 */
using UnityEngine;

public class ZGSocialLoginButtonUI : MonoBehaviour
{
	public enum LOGIN_TYPE
	{
		FAIL,
		CONNECTING,
		CONNECTED,
	} 
	
	const string LoginUIName = "UI_Social_ON";
	const string LogoutUIName = "UI_Social_OFF";
	
	public UISprite _buttonSprite;
	public NGUILabelChange _buttonLabelChange;
	public ZGZRotate _rotate;
	
	LOGIN_TYPE loginType;
	
	/// <summary>
	/// Returns false and does not use its arguments.
	/// </summary>
	public static bool SetLoginType(NGUILabelChange labelChange, UILabel socialIDLabel)
	{
		return false;
	}

	#region instance
	static ZGSocialLoginButtonUI _instance = null;
	#endregion

	void Awake()
	{
		_instance = this;
		_rotate.enabled = false;
		LoginFail();
	}
	public void Login()
	{
		// A repeat call while connecting does nothing, so the state is not reset.
		if(loginType != LOGIN_TYPE.CONNECTING)
		{
			loginType = LOGIN_TYPE.CONNECTING;
			gameObject.SetActive(true);
			_buttonSprite.spriteName = LoginUIName;
			_buttonLabelChange.Set("ID_SOCIAL_CONNECTING");

			_rotate.enabled = true;
		}
	}
	public static void LoginComplete()
	{
		_instance.gameObject.SetActive(false);

		_instance.loginType = LOGIN_TYPE.CONNECTED;
		_instance._rotate.enabled = false;
	}
	public static void LoginFail()
	{
		_instance.gameObject.SetActive(true);
		_instance._buttonSprite.spriteName = LogoutUIName;
		_instance._buttonLabelChange.Set("ID_SOCIAL_DISCONNECTED");
		
		_instance.loginType = LOGIN_TYPE.FAIL;
		_instance._rotate.enabled = false;
	}
}

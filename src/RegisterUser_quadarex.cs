/*
 * Drives the account registration form. Input edits pass through CheckLabelDefaultText into the
 * private ID, PW, PWOK and EMail fields. Register validates those fields and the two consents,
 * then posts them in RegisterUserID. On success the returned tokens are saved and a screenshot
 * popup is shown, and its callback logs in again and closes the form. FastMakeID instead fills the
 * form with a server-generated ID and password.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class RegisterUser_quadarex : MonoBehaviour
{
	public  ZGLogin 		_loginScript;
	public 	UILabel 		_IDLabel;
	public 	UILabel 		_PWLabel;
	public 	UILabel 		_PWLabelOK;
	public  UILabel 		_EmailLabel;
	public	UISprite		_TermsOk;
	public	UISprite		_PersonOK;

	private	string 			ID 	  = string.Empty;
	private	string 			PW 	  = string.Empty;
	private	string 			PWOK  = string.Empty;
	private	string 			EMail = string.Empty;
	
	private string			_defaultTextID 	   = string.Empty;
	private string			_defaultTextPW 	   = string.Empty;
	private string			_defaultTextEMAIL  = string.Empty;
	private	bool			Terms = false;
	private	bool			Person = false;
	private	GameObject		_closeUI = null;
	
	/// <summary>
	/// Placeholder texts are read once here. Input equal to a placeholder is later treated as
	/// empty.
	/// </summary>
	private void Awake()
    {
		_defaultTextID 	  = ZGLocalize.Text("ID_INPUT");
		_defaultTextPW 	  = ZGLocalize.Text("PW_INPUT");
		_defaultTextEMAIL = ZGLocalize.Text("EMAIL_INPUT");
	}
	
	/// <summary>
	/// Each time the form is shown it starts blank: all fields and both consents reset, and the
	/// labels return to their placeholders.
	/// </summary>
	public void OnEnable()
	{
		ID  	= string.Empty;
		PW  	= string.Empty;
		PWOK	= string.Empty;
		EMail 	= string.Empty;
		Terms 	= false;
		Person	= false;
		
		CheckLabelDefaultText();
		
		_TermsOk.gameObject.SetActive(false);
		_PersonOK.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Accepts only ASCII letters and characters from '-' to '9', which covers '-', '.', '/' and
	/// the digits. For example "ab.12" passes and "ab_12" fails. An empty string returns true, so
	/// Register checks for emptiness first.
	/// </summary>
	private bool IsRegularexpression(string text)
	{
		char[] makeText = text.ToCharArray();
		for(int i=0 ;i<makeText.Length ; i++)
		{
			if((makeText[i] >= '-' && makeText[i] <= '9') ||
			   (makeText[i] >= 'A' && makeText[i] <= 'Z') ||
			   (makeText[i] >= 'a' && makeText[i] <= 'z'))
			{
				continue;
			}
			else
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// With no argument it only restyles the labels from the stored fields. With an input, it first
	/// stores that input's value into the field whose label object matches.
	/// </summary>
	public void CheckLabelDefaultText(UIInput inputUI = null)
	{
		if(inputUI != null)
		{
			if(inputUI.label == _IDLabel)
			{
				ID = inputUI.value.Equals(_defaultTextID) == false  ? inputUI.value : string.Empty;
			}
			else if(inputUI.label == _PWLabel)
			{
				PW = inputUI.value.Equals(_defaultTextPW) == false  ? inputUI.value : string.Empty;
			}
			else if(inputUI.label == _PWLabelOK)
			{
				PWOK = inputUI.value.Equals(_defaultTextPW) == false  ? inputUI.value : string.Empty;
			}
			else if(inputUI.label == _EmailLabel)
			{
				EMail = inputUI.value.Equals(_defaultTextEMAIL) == false  ? inputUI.value : string.Empty;
			}
		}
		
		if(string.IsNullOrEmpty(ID))
		{
			_IDLabel.text  = _defaultTextID;
			// An empty field shows its placeholder in half-transparent grey; a filled field keeps
			// its text and turns black.
			_IDLabel.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			_IDLabel.color = Color.black;
		}
		
		if(string.IsNullOrEmpty(PW))
		{
			_PWLabel.text  = _defaultTextPW;
			_PWLabel.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			_PWLabel.color = Color.black;
		}
		
		if(string.IsNullOrEmpty(PWOK))
		{
			_PWLabelOK.text  = _defaultTextPW;
			_PWLabelOK.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			_PWLabelOK.color = Color.black;
		}
		
		if(string.IsNullOrEmpty(EMail))
		{
			_EmailLabel.text  = _defaultTextEMAIL;
			_EmailLabel.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			_EmailLabel.color = Color.black;
		}		
	} 
	
	public void OnOpenUI(GameObject closeUI)
	{
		gameObject.SetActive (true);
		
		_closeUI = closeUI;
		if(_closeUI != null)
		{
			_closeUI.SetActive (false);
		}
		
		// Pushes OnCloseUI onto the login script's EscapeFunction stack.
		_loginScript.EscapeFunction.Push (OnCloseUI);
	}
	
	/// <summary>
	/// Hides this form and reactivates the object that OnOpenUI hid, if any.
	/// </summary>
	public void OnCloseUI()
	{
		gameObject.SetActive (false);
		
		if(_closeUI != null)
		{
			_closeUI.SetActive (true);
		}
	}
	
	public void FastMakeID()
	{
		StartCoroutine (FastAccountCoroutine());
	}

	IEnumerator FastAccountCoroutine()
	{
		WWWForm form = new WWWForm();
		form.AddField("requestData", "FactAccount");
		
		string URL = ZGWWW.Get1758URL(URL_to_quadarex.URLTYPE.FASTACCOUNT);
		
		if(string.IsNullOrEmpty(URL) == false)
		{
			WWW w = new WWW (URL, form);
			
			yield return w;
			
			if(string.IsNullOrEmpty (w.error) == false)
			{
				Debug.LogError (w.error);
			}
			else
			{
				Debug.Log ("Fast account response received");
				JSONObject jsonObj = JSONObject.Parse (w.text);
				
				if(jsonObj != null)
				{
					int retID = (int)jsonObj.GetNumber("ReturnMsgNo");
					if(retID == 1)
					{
						ID = jsonObj.GetString("accountId");
						// The generated password fills both password fields, so the confirmation
						// check in Register passes.
						PWOK = PW = jsonObj.GetString("accountPwd");
						
						_IDLabel.text = ID;
						_PWLabel.text = _PWLabelOK.text = PW;
						
						CheckLabelDefaultText ();
					}
					else
					{
						// Any ReturnMsgNo other than 1 shows the server's ReturnMsg text
						// unchanged.
						_loginScript._popupData.OnOpenPopup (jsonObj.GetString("ReturnMsg"));
					}
				}
				else
				{
					Debug.LogError("Login Json Error");
				}
			}
		}
	}
	
	public void Clk_TermsText()
	{
		Application.OpenURL ("http://www.gameportal.example/Default/Policy");
	}
	
	public void Clk_PersonalText()
	{
		Application.OpenURL ("http://www.gameportal.example/Default/Privacy");
	}
	
	public void TermsOK()
	{
		Terms = !Terms;
		_TermsOk.gameObject.SetActive (Terms);
	}
	
	public void PersonalOK()
	{
		Person = !Person;
		_PersonOK.gameObject.SetActive (Person);
	}
	
	/// <summary>
	/// Checks run in this order and stop at the first failure: ID, characters, ID length, password,
	/// password length, confirmation, match, terms, personal data. For example, ID "abc" fails at
	/// the ID length check and shows the PW_LENGTH message.
	/// </summary>
	public void Register()
	{
		if(string.IsNullOrEmpty (ID))
		{
			_loginScript._popupData.OnOpenPopup(LoginErrorPopup_to_quadarex.ErrorType.ID_NOT);
		}
		else if(IsRegularexpression (ID) == false)
		{
			_loginScript._popupData.OnOpenPopup (LoginErrorPopup_to_quadarex.ErrorType.ID_USE_NOT);
		}
		else if(ID.Length < 6 )
		{
			_loginScript._popupData.OnOpenPopup (LoginErrorPopup_to_quadarex.ErrorType.PW_LENGTH);
		}
		else if(string.IsNullOrEmpty (PW))
		{
			_loginScript._popupData.OnOpenPopup (LoginErrorPopup_to_quadarex.ErrorType.PW_NOT);
		}
		else if(PW.Length < 6 || ID.Length < 6)
		{
			_loginScript._popupData.OnOpenPopup (LoginErrorPopup_to_quadarex.ErrorType.PW_LENGTH);
		}
		else if (string.IsNullOrEmpty (PWOK))
		{
			_loginScript._popupData.OnOpenPopup (LoginErrorPopup_to_quadarex.ErrorType.PW_NOT);
		}
		else if(PW.Equals(PWOK) == false)
		{
			_loginScript._popupData.OnOpenPopup (LoginErrorPopup_to_quadarex.ErrorType.PW_NOT_EQUAL);
		}
		else if(Terms == false)
		{
			_loginScript._popupData.OnOpenPopup (LoginErrorPopup_to_quadarex.ErrorType.TERMS_NOT);
		}
		else if(Person == false)
		{
			_loginScript._popupData.OnOpenPopup (LoginErrorPopup_to_quadarex.ErrorType.PERSONAL_NOT);
		}
		else
		{
			if(string.IsNullOrEmpty (EMail))
			{
				// An empty email is sent as the literal text 'NULL', quotes included.
				EMail = "'NULL'";
			}
			
			StartCoroutine (RegisterUserID());
		}
	}
	
	IEnumerator RegisterUserID()
	{
		WWWForm form = new WWWForm();
		form.AddField("accountID", 	ID);
		form.AddField("accountPwd", PW);
		form.AddField("accountEmail", EMail);
		form.AddField("userIP", Network.player.ipAddress);
		
		string URL = ZGWWW.Get1758URL(URL_to_quadarex.URLTYPE.JOIN);
		
		if(string.IsNullOrEmpty(URL) == false)
		{
			WWW w = new WWW (URL, form);
			
			yield return w;
			
			if(string.IsNullOrEmpty (w.error) == false)
			{
				Debug.LogError (w.error);
			}
			else
			{
				Debug.Log ("Register response received");
				JSONObject jsonObj = JSONObject.Parse (w.text);
				
				if(jsonObj != null)
				{
					int retMsg = (int)jsonObj.GetNumber("ReturnMsgNo");
					if(retMsg == 1)
					{
						string OTP = jsonObj.GetString("otp");
						string UID = jsonObj.GetString("uid");
						string AID = jsonObj.GetString("aid");
						
						// The server's otp, uid and aid are saved under fixed PlayerPrefs keys.
						// The uid and aid also go to EncryptedPlayerPrefs.
						PlayerPrefs.SetString ("LOGIN_OTP", OTP);
						PlayerPrefs.SetString ("LOGIN_UID", UID);
						PlayerPrefs.SetString ("LOGIN_AID", AID);
						
						EncryptedPlayerPrefs.SetString ("SOCIAL_ID", UID);					
						EncryptedPlayerPrefs.SetString ("NAME", AID);
						
						// Passes the new ID and password to the screenshot popup, with
						// RegisterUserIDScreenOK as its callback.
						_loginScript._screenOKPopup.ScrrenShot(ID, PW, RegisterUserIDScreenOK);
					}
					else
					{
						_loginScript._popupData.OnOpenPopup (jsonObj.GetString("ReturnMsg"));
					}
				}
				else
				{
					Debug.LogError("Login Json Error");
				}
			}
		}
	}
	
	/// <summary>
	/// Logs in again through the login script, then closes the form and restores the screen that
	/// OnOpenUI hid.
	/// </summary>
	private void RegisterUserIDScreenOK()
	{
		_loginScript.ReLoginTo1758();
		OnCloseUI();
	}

}

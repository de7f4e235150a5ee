/*
 * Shows a login error message in a popup and runs an optional follow-up action when it closes.
 * Both OnOpenPopup overloads go through SetUI, which sets the label, activates the popup and
 * stores the callback. OnClosePopup hides the popup, invokes the stored callback once and clears
 * it.
 */
using UnityEngine;

[System.Serializable]
public class LoginErrorPopup_to_quadarex
{
	public enum ErrorType
	{
		ID_NOT = 0,
		ID_USE_NOT,
		PW_NOT,
		PW_LENGTH,
		PW_NOT_EQUAL,
		TERMS_NOT,
		PERSONAL_NOT,
		EMAIL_NOT,
		ID_OTHER_USER,
		ID_PW_ERROR,
		
		/// <summary>
		/// MAX only marks the end of the list; GetErrorText has no case for it, so it yields "-1".
		/// </summary>
		MAX		
	}

	public GameObject _popupObj;
	public UILabel    _label;
	
	private System.Action _nextFunc;
	
	private string GetErrorText(ErrorType type)
	{
		string Text = string.Empty;
		switch(type)
		{
			case ErrorType.ID_NOT		 : 		Text = ZGLocalize.Text ("ID_NOT"); 			break;
			case ErrorType.ID_USE_NOT	 : 		Text = ZGLocalize.Text ("ID_USE_NOT"); 		break;
			// PW_NOT reuses the PW_INPUT localization key rather than having a key of its own.
			case ErrorType.PW_NOT		 : 		Text = ZGLocalize.Text ("PW_INPUT"); 		break;
			case ErrorType.PW_LENGTH	 : 		Text = ZGLocalize.Text ("PW_LENGTH"); 		break;
			case ErrorType.PW_NOT_EQUAL	 : 		Text = ZGLocalize.Text ("PW_NOT_EQUAL"); 	break;
			case ErrorType.TERMS_NOT	 : 		Text = ZGLocalize.Text ("TERMS_NOT"); 		break;
			case ErrorType.PERSONAL_NOT	 : 		Text = ZGLocalize.Text ("PERSONAL_NOT");	break;
			case ErrorType.EMAIL_NOT	 : 		Text = ZGLocalize.Text ("EMAIL_NOT"); 		break;
			case ErrorType.ID_OTHER_USER : 		Text = ZGLocalize.Text ("ID_OTHER_USER"); 	break;		
			case ErrorType.ID_PW_ERROR	 : 		Text = ZGLocalize.Text ("ID_PW_ERROR"); 	break;
			
			default: Text = "-1";			break;
		}
		
		return Text;	
	}
	
	private	void SetUI(string TEXT, System.Action nextFun)
	{
		if(_label != null)
		{
			_label.text = TEXT;
		}
		
		if(_popupObj != null)
		{
			_popupObj.SetActive (true);
		}
		else
		{
			Debug.LogError("Popup is null");
		}
		
		// Each open replaces any callback from an earlier open that was not closed, so only the
		// latest one runs.
		_nextFunc = nextFun;
	}
	
	public void OnOpenPopup(ErrorType type, System.Action nextFun = null)
	{
		SetUI (GetErrorText(type), nextFun);
	}
	
	public void OnOpenPopup(string text, System.Action nextFun = null)
	{
		SetUI (text, nextFun);
	}
	
	public void OnClosePopup()
	{
		if(_popupObj != null)
		{
			_popupObj.SetActive (false);
		}
		else
		{
			Debug.LogError("Popup is null");
		}
		
		if(_nextFunc != null)
		{
			_nextFunc();
		}
		
		_nextFunc = null;
	}
}

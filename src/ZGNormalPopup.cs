/*
 * Generic message popup with up to three buttons. Each NormalPopupButtonData shows its button and
 * keeps a callback. The popup's click handlers run that callback and then hide the popup.
 */
using UnityEngine;

[System.Serializable]
public class NormalPopupButtonData
{
	public UILabel		_label;
	public GameObject 	_buttonObj;
	public GameObject	_shadowObj;
	System.Action 		_action;
	
	public void Open(string TEXT, System.Action action)
	{
		_action = action;
		_label.text = TEXT;
		_buttonObj.SetActive(true);
		_shadowObj.SetActive(true);
	}
	
	public void Close()
	{
		_buttonObj.SetActive(false);
		_shadowObj.SetActive(false);
	}
	
	/// <summary>
	/// The callback runs at most once per Open, because it is cleared after the call.
	/// </summary>
	public void Clk()
	{
		if(_action != null)
		{
			_action();
		}
		
		_action = null;
	}
}

public class ZGNormalPopup : MonoBehaviour 
{
	//OK
	public const string OK = "ID_OK";
	
	//Yes/No
	public const string YES = "ID_YES";
	public const string NO = "ID_NO";
	public const string CANCLE = "ID_Cancle";
	public const string CLOSE = "ID_Close";
	
	public UILabel				_msgTEXTLabel;
	
	public NormalPopupButtonData _left;
	public NormalPopupButtonData _center;
	public NormalPopupButtonData _right;
	
	
	public void OnOpenOK(System.Action ok, string TEXT)
	{
		_left.Close();
		_right.Close();
		
		_center.Open(ZGLocalize.Text(OK), ok);
		
		_msgTEXTLabel.text = TEXT;
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The right button is yes and the left is no; the center button is hidden.
	/// </summary>
	public void OnOpenYES_NO(System.Action yes, System.Action no, string TEXT)
	{
		_center.Close();
		
		_right.Open(ZGLocalize.Text(YES), yes);
		_left.Open(ZGLocalize.Text(NO), no);
		
		_msgTEXTLabel.text = TEXT;
		gameObject.SetActive(true);
	}
	
	public void Clk_Left()
	{
		// The hide happens after the callback, so a callback that reopens this popup still leaves
		// it hidden.
		_left.Clk();
		gameObject.SetActive(false);
	}
	
	public void Clk_Right()
	{
		_right.Clk();
		gameObject.SetActive(false);
	}
	
	public void Clk_Center()
	{
		_center.Clk();
		gameObject.SetActive(false);
	}
}

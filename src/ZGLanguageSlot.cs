/*
 * One row of the language list. Init ties its drag to the list's scroll view, labels it with the
 * language name, and highlights it if it is the current language. Click makes its language
 * current, passes it to NGUILabelChange.RefreshLabel and asks the list to refresh. Release removes
 * the highlight only from rows whose language is not current.
 */
using UnityEngine;

public class ZGLanguageSlot : MonoBehaviour
{
	ZGLanguageUI _ui;
	public UIDragScrollView _dragScrollView;
	public UILabel _label;
	public UISprite _background;
	SystemLanguage _systemLanguage = SystemLanguage.Unknown;

	public void Init(ZGLanguageUI ui, SystemLanguage systemLanguage)
	{
		_ui = ui;
		_dragScrollView.scrollView = _ui._scrollView;
		_systemLanguage = systemLanguage;
		// Languages not named in the switch keep the enum name as their label.
		_label.text = _systemLanguage.ToString();
		
		switch(systemLanguage)
		{
		case SystemLanguage.French:
			_label.text = "Français";
			break;
		case SystemLanguage.German:
			_label.text = "Deutsche";
			break;
		case SystemLanguage.Italian:
			_label.text = "italiano";
			break;
		case SystemLanguage.Spanish:
			_label.text = "Español (LatAm)";
			break;
		case SystemLanguage.Chinese:
			_label.text = "中国";
			break;
		case SystemLanguage.Estonian:
			_label.text = "繁體中文";
			break;
		case SystemLanguage.Korean:
			_label.text = "한국어";
			break;
		case SystemLanguage.Japanese:
			_label.text = "日本語";
			break;
		case SystemLanguage.Indonesian:
			_label.text = "Bahasa Indonesia";
			break;
		case SystemLanguage.Thai:
			_label.text = "ภาษาไทย";
			break;
		case SystemLanguage.English:
			_label.text = "English";
			break;
		case SystemLanguage.Russian:
			_label.text = "русский";
			break;
		case SystemLanguage.Portuguese:
			_label.text = "Português do Brasil";
			break;			
		default :
			break;
		}

		if(ZGLocalize.MyLanguge == _systemLanguage)
		{
			ClickColor();
		}
		else
		{
			ReleaseColor();
		}
	}
	
	public void Release()
	{

		if(ZGLocalize.MyLanguge != _systemLanguage)
		{
			ReleaseColor();
		}
	}

	void ClickColor()
	{
		// Color.gray scaled by 1.6 gives RGB channels of 0.8, a light gray.
		_background.color = Color.gray *1.6f;
	}
	
	void ReleaseColor()
	{
		_background.color = Color.white;
	}
	
	public void Click()
	{
		ZGLocalize.MyLanguge = _systemLanguage;
		NGUILabelChange.RefreshLabel(ZGLocalize.MyLanguge);
		ClickColor();
		_ui.Refresh();
	}
}

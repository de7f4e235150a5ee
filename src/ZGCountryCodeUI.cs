/*
 * Lets the player choose a country once. OnOpen returns at once when the "ZGCountryCodeUI" pref
 * holds any text. Otherwise it shows the picker, builds the slots on first use and registers
 * Clk_Exit for escape handling. SelectContry stores the code in ZGOPTION.COUNTRY and updates the
 * options panel's flag. Clk_Exit hides the picker, requests present data through ZGWWW and writes
 * the pref, so later OnOpen calls do nothing.
 */
using UnityEngine;

public class ZGCountryCodeUI : MonoBehaviour {

	public UIScrollView		_scrollView;
	public UIGrid			_grid;

	public UILabel			_selectedLabel;

	/// <summary>
	/// Make runs once per instance, so reopening does not duplicate the slots.
	/// </summary>
	bool _isMake = false;

	public GameObject		_OKButton;

	//----------------------------------------------------------------
	public void OnOpen() {
		if( !string.IsNullOrEmpty( PlayerPrefs.GetString( "ZGCountryCodeUI", string.Empty ) ) ) return;

		this.gameObject.SetActive( true );

		if( !_isMake ) Make ();

		ZGUIManager.SetEscapeObject( Clk_Exit );

		// OK stays hidden until a country exists, either stored earlier or picked now.
		_OKButton.SetActive( !string.IsNullOrEmpty( ZGOPTION.COUNTRY ) );
	}
	//----------------------------------------------------------------
	void Make() {
		ZGExcelData_Country[] countryData = ZGDataContainer.GetCountryList();
		
		Transform slotResource = ZGDataContainer.GetPrefab( "CountrySlot" );
		Transform parent = _grid.transform;
		
		if( countryData != null ) {
			for( int i = 0; i < countryData.Length; i++ ) {
				
				// Only countries flagged _open get a slot; a null list builds nothing but still
				// marks the list as made.
				if( countryData[i]._open ) {
					Transform newSlot = Instantiate( slotResource );
					if( newSlot != null ) {
						newSlot.parent = parent;
						newSlot.localScale = Vector3.one;
						newSlot.position = Vector3.zero;
						
						ZGCountryCodeSlot slot = newSlot.GetComponent<ZGCountryCodeSlot>();
						if( slot != null ) slot.SetContry( this, _scrollView, countryData[i] );
					}
				}
			}
		}
		
		_isMake = true;
	}
	//----------------------------------------------------------------
	public void SelectContry( ZGExcelData_Country data ) {
		ZGOPTION.COUNTRY = data.CODE;
		
		// Skips the flag update when no UI manager or options panel exists.
		if( ZGUIManager._instance != null && ZGUIManager._instance._optionProc != null ) {
			ZGUIManager._instance._optionProc._country.spriteName = data.CODE;
		}

		_OKButton.SetActive( true );
	}
	//----------------------------------------------------------------
	public void Clk_Exit() {
		ZGUIManager.PopEscapeObject( Clk_Exit );
		this.gameObject.SetActive( false );
		ZGWWW.Connect( ZGWWW._getPresentData );
		// Writing "Y" here is what makes every later OnOpen return early.
		PlayerPrefs.SetString( "ZGCountryCodeUI", "Y" );
	}

    //----------------------------------------------------------------
	public static SystemLanguage GetLanguage(string code)
	{
		// "KOR" maps to Korean, and every other code, null included, falls back to English.
		SystemLanguage lang = SystemLanguage.English;

		switch(code)
		{
		case "KOR":
			lang = SystemLanguage.Korean;
			break;
		}

		return lang;
	}
}

/*
 * Shows one country flag in the country list. When the slot is set up with the current country, or
 * is clicked, it moves the list's shared selected label beneath itself. A click also reports the
 * country to ZGCountryCodeUI.
 */
using UnityEngine;

public class ZGCountryCodeSlot : MonoBehaviour {

	public UIDragScrollView	_dragScrollView;
	public UISprite			_sprite;

	ZGCountryCodeUI			_ui;
	ZGExcelData_Country		_data = new ZGExcelData_Country();
	//-----------------------------------------------------------------------------
	public void SetContry( ZGCountryCodeUI ui, UIScrollView scrollView, ZGExcelData_Country data ) {
		_ui = ui;
		_dragScrollView.scrollView = scrollView;
		data.Copy( _data );

		// The country code doubles as the flag sprite's name.
		_sprite.spriteName = _data.CODE;

		if( ZGOPTION.COUNTRY.Equals( _data.CODE ) ) {
			SelectLabelPos();
		}
	}
	//-----------------------------------------------------------------------------
	void SelectLabelPos() {
		// One label is shared by every slot and reparented here, so only the most recently chosen
		// slot shows it, 44 units below the flag.
		_ui._selectedLabel.cachedGameObject.SetActive( true );
		_ui._selectedLabel.cachedTransform.parent = this.transform;
		_ui._selectedLabel.cachedTransform.localPosition = Vector3.down * 44.0f;
	}
	//-----------------------------------------------------------------------------
	public void Clk_Contry() {
		// _ui stays null until SetContry, so a click before setup does nothing.
		if( _ui != null ) {
			_ui.SelectContry( _data );
			SelectLabelPos();
		}
	}
	//-----------------------------------------------------------------------------
}

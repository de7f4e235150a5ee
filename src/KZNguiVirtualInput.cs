/*
 * Hides the input field on enable, then shows and focuses it on Clk until Submit hides it again.
 */
using UnityEngine;

public class KZNguiVirtualInput : MonoBehaviour {
	public UIInput	_uiInput;
	void OnEnable() {
		_uiInput.gameObject.SetActive( false );
	}
	public void Clk() {
		_uiInput.gameObject.SetActive( true );
		_uiInput.isSelected		= true;
	}
	public void Submit() {
		_uiInput.gameObject.SetActive( false );
	}
}

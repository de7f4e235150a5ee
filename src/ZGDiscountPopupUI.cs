/*
 * Shows a popup that offers up to three randomly chosen sale knights the player does not own, and
 * handles buying one. Open builds the sale list once through Init, then RandomPeek drops owned
 * codes and shuffles the rest. Open then fills the left, center and right panels for whichever
 * picks were set and registers Clk_Close as the escape handler; with nothing to offer it closes at
 * once. A buy click only stores the matching purchase routine in _nextFunc and sets the effect
 * sprite. Clk_Effect later runs that routine, which buys the knight and closes the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZGDiscountPopupUI : MonoBehaviour
{
	public UISprite[] _characterSprite;

	public UILabel[] _cashLabel;

	public UILabel[] _characterNameLabel;

	public UILabel[] _characterOptionLabel;

	/// <summary>
	/// Holds knights with a non-empty SALE whose SEASON does not exceed ZGWWW.Season; it is filled
	/// only on the first Init.
	/// </summary>
	public List<ZGExcelData_Knight> _saleList = new List<ZGExcelData_Knight>();

	/// <summary>
	/// Holds the codes from _saleList that the player does not own; RandomPeek rebuilds it on every
	/// call.
	/// </summary>
	public List<string> _randomCode = new List<string>();

	public GameObject[] _characterGroup;

	private ZGExcelData_Knight _leftKnightdata;

	private ZGExcelData_Knight _rightKnightdata;

	private ZGExcelData_Knight _centerKnightdata;

	private bool _init;

	public GameObject _characterEffect;

	public UISprite _effectCharSprite;

	/// <summary>
	/// Holds the purchase routine armed by the last buy click; Clk_Effect runs it once and then
	/// clears it.
	/// </summary>
	private Action _nextFunc;

	private void Init()
	{
		// The picks are reset on every call, even when the sale list is cached, so a slot that
		// RandomPeek does not fill reads as null in Open.
		_leftKnightdata = null;
		_rightKnightdata = null;
		_centerKnightdata = null;
		// The list is built only once, so a later change to ZGWWW.Season does not change which
		// knights are offered.
		if (_init)
		{
			return;
		}
		_saleList.Clear();
		ZGExcelData_Knight[] knightGroup = ZGDataContainer.GetKnightGroup();
		for (int i = 0; i < knightGroup.Length; i++)
		{
			if (!string.IsNullOrEmpty(knightGroup[i].SALE) && knightGroup[i].SEASON <= ZGWWW.Season)
			{
				_saleList.Add(knightGroup[i]);
			}
		}
		_init = true;
	}

	private void RandomPeek()
	{
		_randomCode.Clear();
		for (int i = 0; i < _saleList.Count; i++)
		{
			bool owned = false;
			// Checks ownership by a linear scan of the owned character codes, using exact string
			// equality with CODE.
			for (int j = 0; j < ZGPlayerData._characterCode.Count; j++)
			{
				if (ZGPlayerData._characterCode[j].Equals(_saleList[i].CODE))
				{
					owned = true;
					break;
				}
			}
			if (!owned)
			{
				_randomCode.Add(_saleList[i].CODE);
			}
		}
		// With no candidates all three picks stay null from Init, and Open closes the popup.
		if (_randomCode.Count <= 0)
		{
			return;
		}
		int[] order = new int[_randomCode.Count];
		for (int k = 0; k < order.Length; k++)
		{
			order[k] = k;
		}
		// Shuffles the index array with 100 random pair swaps; Range(int, int) excludes its
		// maximum, so indices stay in bounds, and a pair that picks the same index changes
		// nothing.
		for (int l = 0; l < 100; l++)
		{
			SwapIndex(ref order[UnityEngine.Random.Range(0, order.Length)], ref order[UnityEngine.Random.Range(0, order.Length)]);
		}
		// Only the first three shuffled entries are used. With two candidates only left and right
		// are set and center stays null; with one candidate only left is set.
		for (int m = 0; m < order.Length; m++)
		{
			switch (m)
			{
			case 0:
				_leftKnightdata = ZGDataContainer.GetKnightData(_randomCode[order[0]]);
				break;
			case 1:
				_rightKnightdata = ZGDataContainer.GetKnightData(_randomCode[order[1]]);
				break;
			case 2:
				_centerKnightdata = ZGDataContainer.GetKnightData(_randomCode[order[2]]);
				break;
			}
		}
	}

	private void SwapIndex(ref int a, ref int b)
	{
		int temp = a;
		a = b;
		b = temp;
	}

	public void Open()
	{
		Init();
		RandomPeek();
		if (_randomCode.Count > 0)
		{
			// Group and label indices are 0 for left, 1 for center and 2 for right; a null pick
			// hides its group, so the buy buttons only show for filled slots.
			_characterGroup[0].SetActive(_leftKnightdata != null);
			_characterGroup[1].SetActive(_centerKnightdata != null);
			_characterGroup[2].SetActive(_rightKnightdata != null);
			if (_leftKnightdata != null)
			{
				_characterSprite[0].spriteName = _leftKnightdata.NAME;
				_characterNameLabel[0].text = ZGLocalize.Text(_leftKnightdata.UI_NAME);
				// A knight with an attribute shows two option lines; a knight whose attribute is
				// NONE shows only OPTION_1.
				if (_leftKnightdata.ATTRIBUTE != KNIGHT_ATTRIBUTE.NONE)
				{
					_characterOptionLabel[0].text = string.Format("{0}\n{1}", ZGLocalize.Text(_leftKnightdata.OPTION_1), ZGLocalize.Text(_leftKnightdata.OPTION_2));
				}
				else
				{
					_characterOptionLabel[0].text = string.Format("{0}", ZGLocalize.Text(_leftKnightdata.OPTION_1));
				}
				_cashLabel[0].text = ZGMenuProc_Change.MoneyText(_leftKnightdata.SALE);
			}
			if (_centerKnightdata != null)
			{
				_characterSprite[1].spriteName = _centerKnightdata.NAME;
				_characterNameLabel[1].text = ZGLocalize.Text(_centerKnightdata.UI_NAME);
				if (_centerKnightdata.ATTRIBUTE != KNIGHT_ATTRIBUTE.NONE)
				{
					_characterOptionLabel[1].text = string.Format("{0}\n{1}", ZGLocalize.Text(_centerKnightdata.OPTION_1), ZGLocalize.Text(_centerKnightdata.OPTION_2));
				}
				else
				{
					_characterOptionLabel[1].text = string.Format("{0}", ZGLocalize.Text(_centerKnightdata.OPTION_1));
				}
				_cashLabel[1].text = ZGMenuProc_Change.MoneyText(_centerKnightdata.SALE);
			}
			if (_rightKnightdata != null)
			{
				_characterSprite[2].spriteName = _rightKnightdata.NAME;
				_characterNameLabel[2].text = ZGLocalize.Text(_rightKnightdata.UI_NAME);
				if (_rightKnightdata.ATTRIBUTE != KNIGHT_ATTRIBUTE.NONE)
				{
					_characterOptionLabel[2].text = string.Format("{0}\n{1}", ZGLocalize.Text(_rightKnightdata.OPTION_1), ZGLocalize.Text(_rightKnightdata.OPTION_2));
				}
				else
				{
					_characterOptionLabel[2].text = ZGLocalize.Text(_rightKnightdata.OPTION_1);
				}
				_cashLabel[2].text = string.Format("${0}", ZGMenuProc_Change.MoneyText(_rightKnightdata.SALE));
			}
			// Clk_Close pops this handler again, so each open is paired with one pop.
			ZGUIManager.SetEscapeObject(Clk_Close);
			base.gameObject.SetActive(true);
		}
		else
		{
			// Closing with nothing to offer still runs PlayerDiePopupCall, so that flow continues
			// without the popup.
			Clk_Close();
		}
	}

	public void Clk_Close()
	{
		base.gameObject.SetActive(false);
		ZGUIManager.PopEscapeObject(Clk_Close);
		ZGUIManager.PlayerDiePopupCall();
	}

	/// <summary>
	/// Only arms _nextFunc and the effect sprite for Clk_Effect; it reads the left pick, which is
	/// non-null whenever its group is visible.
	/// </summary>
	public void Clk_LeftBuy()
	{
		_nextFunc = LeftCharacter;
		_effectCharSprite.spriteName = _leftKnightdata.NAME;
	}

	public void Clk_CenterBuy()
	{
		_nextFunc = CenterCharacter;
		_effectCharSprite.spriteName = _centerKnightdata.NAME;
	}

	public void Clk_RightBuy()
	{
		_nextFunc = RightCharacter;
		_effectCharSprite.spriteName = _rightKnightdata.NAME;
	}

	private void Effect()
	{
		base.gameObject.SetActive(false);
		_characterEffect.SetActive(true);
	}

	/// <summary>
	/// Runs the armed purchase at most once, then hides the effect object.
	/// </summary>
	public void Clk_Effect()
	{
		if (_nextFunc != null)
		{
			_nextFunc();
		}
		_nextFunc = null;
		_characterEffect.SetActive(false);
	}

	/// <summary>
	/// Buys the knight, then calls Clk_Close, which hides the popup and pops the escape handler.
	/// </summary>
	private void LeftCharacter()
	{
		ZGPlayerData.BuyCharacter(_leftKnightdata);
		ZGUIManager.PlayerDiePopupCall();
		Clk_Close();
	}

	private void CenterCharacter()
	{
		ZGPlayerData.BuyCharacter(_centerKnightdata);
		ZGUIManager.PlayerDiePopupCall();
		Clk_Close();
	}

	private void RightCharacter()
	{
		ZGPlayerData.BuyCharacter(_rightKnightdata);
		ZGUIManager.PlayerDiePopupCall();
		Clk_Close();
	}
}

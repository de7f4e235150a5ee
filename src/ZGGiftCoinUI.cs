/*
 * Drives the gift coin button through a static instance set in Awake, so the static Refresh needs
 * Awake to have run. Enabling the button rebuilds the replay time, starts the position tween only
 * when CheckGetCoin is true, and picks the open or closed icon. A click hands off to
 * Clk_DieBTN_Coin and puts the button back in place.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ZGGiftCoinUI : MonoBehaviour
{
	private static ZGGiftCoinUI _instance = null;
	public ZGUIManager _uimanager;
	public TweenPosition _tweenPos;
	public UISprite _iconSprite;
	public float _power = 5f;

	void Awake()
	{
		_instance = this;
	}

	public void Release()
	{
	}

	public void Click()
	{
		_uimanager.Clk_DieBTN_Coin();
		transform.localPosition = Vector3.zero;
		_tweenPos.enabled = false;
	}

	public static void Refresh()
	{
		_instance._iconSprite.spriteName = (_instance._uimanager._rePlay.CheckedGetCoin) ? "UI_GiftCoinOpen" : "UI_GiftCoinClose";	
	}

	public void Press()
	{
	}

	void OnEnable()
	{
		transform.localPosition = Vector3.zero;
		_uimanager._rePlay.MakeDateTime();

		if(_uimanager.CheckGetCoin() == true)
		{
			_tweenPos.enabled = true;
		}
		else
		{
			_tweenPos.enabled = false;
		}
		Refresh();	
	}
}

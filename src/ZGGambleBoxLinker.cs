/*
 * Drives the two animations of one gamble box button for ZGGambleUI. Init must run first to store
 * the UI and reset both animations. Play runs only once until the next Init; it plays the get
 * animation and then calls WhiteEffect. SetAniPlay plays the set animation and then calls the UI's
 * Init.
 */
using UnityEngine;
using System.Collections;

public class ZGGambleBoxLinker : MonoBehaviour
{
	public UISprite _sprite = null;
	public UISpriteAnimation _getAni;
	public UISpriteAnimation _setAni;

    [HideInInspector]
	public bool _isNotBuy = false;

	public string _initSPriteName = string.Empty;

	private ZGGambleUI _gambleUI;

	public void Init(ZGGambleUI gambleUI)
	{
		_gambleUI = gambleUI;
		
		_getAni.ResetToBeginning();
		_getAni.enabled = false;
		_setAni.ResetToBeginning();
		_setAni.enabled = false;

		_isNotBuy = false;

		_sprite.spriteName = _initSPriteName;
	}

	public void Play()
	{
		if(_isNotBuy)
			return;

		_isNotBuy = true;
		_getAni.enabled = true;
		StartCoroutine(getAniCheck());
		ZGSoundMgr.PlaySound("spring");
	}

	public IEnumerator getAniCheck()
	{
		while(_getAni.isPlaying)
		{
			yield return null;
		}

		_gambleUI.WhiteEffect(this);
	}

	public void SetAniPlay()
	{
		_setAni.enabled = true;
		StartCoroutine(setAniCheck());
	}

	public IEnumerator setAniCheck()
	{
		while (_setAni.isPlaying)
		{
			yield return null;
		}

		_gambleUI.Init();
	}
}

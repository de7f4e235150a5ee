/*
 * Handles one right-hand menu tab. Init caches its sprite, which Open and Close both use. Open
 * slides the tab to zero and shows the selected art; Close slides it 75 units left and shows the
 * other art.
 */
using System;
using UnityEngine;

[Serializable]
public class ZGFBPopupMenu
{
	public Transform _target;

	private UISprite _sprite;

	public void Init()
	{
		_sprite = _target.GetComponent<UISprite>();
	}

	public void Open()
	{
		TweenPosition.Begin(_target.gameObject, 0.1f, Vector3.zero);
		_sprite.spriteName = "UI_FB_BTN_1";
	}

	public void Close()
	{
		TweenPosition.Begin(_target.gameObject, 0.1f, Vector3.left * 75f);
		_sprite.spriteName = "UI_FB_BTN_2";
	}
}

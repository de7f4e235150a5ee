/*
 * Downloads an announcement image into a UITexture and routes clicks on it. Set must run before
 * the first frame passes, because Start waits one frame and then reads the link data. The
 * requested size is applied whether or not a texture arrived.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZGWWWImage : MonoBehaviour
{
	public UITexture _texture;

	private ZG1758EventNotifyData _linkData;

	private int _width;

	private int _height;

	private ZG1758EventNotify _ui;

	public void Set(ZG1758EventNotify ui, int width, int height, ZG1758EventNotifyData data)
	{
		this._ui = ui;
		this._width = width;
		this._height = height;
		this._linkData = data;
	}

	private IEnumerator Start()
	{
		yield return null;
		WWW w = new WWW(this._linkData.AnnImg);
		yield return w;
		Texture2D texture = w.texture;
		w.Dispose();
		if (texture != null)
		{
			this._texture.mainTexture = texture;
		}
		this._texture.width = this._width;
		this._texture.height = this._height;
	}

	public void Clk_Body()
	{
		// STORE and LOTTERY, compared after upper-casing, open the shop or the gamble; any other
		// value is opened as a URL. In every case the notify UI is hidden afterwards.
		if (this._linkData.AnnUrl.ToUpper().Equals("STORE"))
		{
			ZGUIManager._instance.Clk_ShopOpen();
		}
		else if (this._linkData.AnnUrl.ToUpper().Equals("LOTTERY"))
		{
			ZGUIManager._instance.Clk_Gamble();
		}
		else
		{
			Application.OpenURL(this._linkData.AnnUrl);
		}
		this._ui.gameObject.SetActive(false);
	}
}

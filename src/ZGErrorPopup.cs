/*
 * Shows a message popup; OK or escape hides it, runs the optional callback once, clears the stored
 * callback and clears the label text.
 */
using System;
using UnityEngine;

public class ZGErrorPopup : MonoBehaviour
{
	private Action _nextFunc;

	public NGUILabelChange _label;

	public void Open(string text, Action nextFunc)
	{
		_label.Set(text);
		_nextFunc = nextFunc;
		base.gameObject.SetActive(true);
		ZGUIManager.SetEscapeObject(OK);
	}

	public void OK()
	{
		ZGUIManager.PopEscapeObject(OK);
		base.gameObject.SetActive(false);
		if (_nextFunc != null)
		{
			_nextFunc();
		}
		_nextFunc = null;
		_label._item.Label.text = string.Empty;
	}
}

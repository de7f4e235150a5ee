/*
 * Shows a short popup of a knight, a coin reward or a town image through a static instance. Each
 * Open makes the panel invisible, then fades it in over 0.5 seconds. After that, Hide or HideTown,
 * called by name, waits 2 seconds and fades it out over 0.2 seconds into Close. Awake stores the
 * instance and hides the object, so the static OnOpen methods need Awake to have run.
 */
using UnityEngine;

public class ZGHideCharacterUI : MonoBehaviour
{
	static ZGHideCharacterUI _instance = null;
	UIPanel _panel;
	public UISprite _sprite;
	public UILabel _coinLabel;
	System.Action _nextFunc;
	public UIAtlas _uiAtlas;
	public UIAtlas _townAtlas;

	void Awake()
	{
		_instance = this;
		_panel = GetComponent<UIPanel>();
		gameObject.SetActive(false);
	}

	public static void OnOpen(ZGExcelData_Knight knight)
	{
		_instance.Open(knight);
	}

	void Open(ZGExcelData_Knight knight)
	{
		_nextFunc = null;
		_panel.alpha = 0f;
		TweenAlpha tween = TweenAlpha.Begin(_panel.gameObject,0.5f,1f);
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "Hide";
		tween.delay = 0f;
		_sprite.atlas = _uiAtlas;
		_sprite.spriteName = knight.NAME;
		_coinLabel.text = string.Empty;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		TweenAlpha tween = TweenAlpha.Begin(_panel.gameObject,0.2f,0f);
		tween.delay = 2f;
		tween.callWhenFinished = "Close";
	}

	void Close()
	{
		gameObject.SetActive(false);
	}

	public static void OnOpenCoin(string spriteName, int coin)
	{
		_instance.Open(spriteName, coin);
	}

	void Open(string spriteName, int coin)
	{
		_nextFunc = null;
		_panel.alpha = 0f;
		TweenAlpha tween = TweenAlpha.Begin(_panel.gameObject,0.5f,1f);
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "Hide";
		tween.delay = 0f;
		_sprite.atlas = _uiAtlas;
		_sprite.spriteName = spriteName;
		_coinLabel.text = coin.ToString();
		gameObject.SetActive(true);
	}

	public static void OnOpenTown(string spriteName, System.Action nextFunc)
	{
		// Sets KEY_LOCK before showing the popup; nothing in this class clears it.
		ZGPlayer.KEY_LOCK = true;
		_instance.Open(spriteName, nextFunc);
	}

	void Open(string spriteName, System.Action nextFunc)
	{
		_nextFunc = nextFunc;
		_panel.alpha = 0f;
		TweenAlpha tween = TweenAlpha.Begin(_panel.gameObject,0.5f,1f);
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "HideTown";
		tween.delay = 0f;
		_sprite.atlas = _townAtlas;
		_sprite.spriteName = spriteName;
		_coinLabel.text = string.Empty;
		gameObject.SetActive(true);
	}

	public void HideTown()
	{
		TweenAlpha tween = TweenAlpha.Begin(_panel.gameObject,0.2f,0f);
		tween.delay = 2f;
		tween.callWhenFinished = "Close";
		// The town callback runs as the fade-out starts rather than after Close, and it is cleared
		// so that it runs only once.
		if(_nextFunc!=null)
		{
			_nextFunc();
		}
		_nextFunc = null;
	}
}

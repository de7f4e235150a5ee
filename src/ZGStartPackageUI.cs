/*
 * Shows a newbie start-package button for seven days from the first read of SaveTime.
 * CheckedStartPackage, run as a coroutine, destroys the object if the window is over or the player
 * has "K056". Otherwise it posts the stored login id; a positive reply or an error destroys it. A
 * reply of zero or less shows it and starts TimeDraw. Press and Release slide the button with the
 * tween.
 */
using UnityEngine;
using System;
using System.Collections;

public class ZGStartPackageUI : MonoBehaviour
{
	const int _completeDay = 7;
	public ZGNewbiePopupUI _largePopup;

	public TweenPosition _tweenPos;
	public UILabel _timeLabel;
	public UISprite _sprite;
	
	DateTime _dateTime = DateTime.MinValue;


	TimeSpan _ts = TimeSpan.Zero;

	public IEnumerator CheckedStartPackage()
	{
		if(isShowPackage(SaveTime) == false || ZGPlayerData.IsinCharacter("K056") == true)
		{
			Destroy(gameObject);
			yield break;
		}
		
		WWWForm form = new WWWForm();
		form.AddField("login_id", EncryptedPlayerPrefs.GetString("LOGIN_ID"));
		
		form.AddField("login_id", EncryptedPlayerPrefs.GetString("LOGIN_ID"));
		
		string url = ZGWWW.Get1758URL(URL_to_quadarex.URLTYPE.Checked_StartPackage);
		
		WWW W = new WWW(url,form);
		yield return W;
		if(string.IsNullOrEmpty(W.error))
		{
			// Int32.Parse throws if the reply body is not a number.
			int resut_ID = Int32.Parse(W.text);
			if(resut_ID > 0)
			{
				Destroy(gameObject);
			}
			else
			{
				gameObject.SetActive(true);
				_dateTime = new DateTime(SaveTime);
				_dateTime = _dateTime.AddDays(_completeDay);
				
				// Stops any earlier countdown before starting one.
				StopAllCoroutines();
				StartCoroutine(TimeDraw());
			}
		}
		else
		{
			Debug.LogError("SerVer Error = " + W.error);
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Redraws once a minute, e.g. 2 days 3 h 5 m left shows "2d 03H 05m"; once the end passes it
	/// shows "-".
	/// </summary>
	IEnumerator TimeDraw()
	{
		while(true)
		{
			long tick = _dateTime.Ticks - DateTime.Now.Ticks;
			if(tick <= 0)
			{
				tick = 0;
				_timeLabel.text = "-";
			}
			else
			{
				_ts = new TimeSpan(tick);
				_timeLabel.text = string.Format("{0}d {1}H {2}m", _ts.Days.ToString(), _ts.Hours.ToString("D2"), _ts.Minutes.ToString("D2"));
			}
			yield return new WaitForSeconds(60);
		}
	}

	public void Release()
	{
		_tweenPos.ResetToBeginning();
		_tweenPos.PlayForward();
	}

	public void Click()
	{
		if(_largePopup != null)
		{
			_largePopup.OnOpen();
		}
	}

	public void Press()
	{
		_tweenPos.from = Vector3.left * 49;
		_tweenPos.to = Vector3.zero;

		_tweenPos.ResetToBeginning();
		_tweenPos.PlayReverse();
	}

	/// <summary>
	/// Reading it has a side effect: the first read stores "Y" and the current ticks, so every
	/// later read returns that first time.
	/// </summary>
	public long SaveTime
	{
		get
		{			
			string _b = EncryptedPlayerPrefs.GetString("NEWBIE_PACKAGE_1","N");
			if(_b.Equals("N"))
			{
				EncryptedPlayerPrefs.SetString("NEWBIE_PACKAGE_1", "Y");
				EncryptedPlayerPrefs.SetString("NEWBIE_PACKAGE_1_TIME", DateTime.Now.Ticks.ToString());
			}
			string _a = EncryptedPlayerPrefs.GetString("NEWBIE_PACKAGE_1_TIME", DateTime.Now.Ticks.ToString());
			return Int64.Parse(_a);
		}
		
	}
	
	/// <summary>
	/// True while now is no later than seven days after saveTime.
	/// </summary>
	bool isShowPackage(long saveTime)
	{
		DateTime _dt = new DateTime(saveTime);
		
		_dt = _dt.AddDays(_completeDay);
		
		return (_dt.Ticks >= DateTime.Now.Ticks);
	}
}

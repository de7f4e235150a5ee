/*
 * Counts down a 30-second hit mode round. Play resets the time and shows the timer, and Update
 * ticks it down and speeds up the hurry tweens as time runs out. Once the time is below zero,
 * Update calls Stop, which resets the visuals and puts the player in BLOCK_DIE. Clear does the
 * same reset but sets HIT_MODE_CLEAR, and AddTime extends the round and holds the hurry tweens off
 * until AddActionComplete.
 */
using UnityEngine;

public class ZGHitModTimerUI : MonoBehaviour
{
	const float constTimer = 30f;
	float _time = 0f;
	static ZGHitModTimerUI _instance = null;
	public TweenColor _hurryTimeTweenColor;
	public TweenScale _hurryTimeTweenScale;
	public TweenScale _addTimeTweenScale;
	bool _addAction = false;
	public UILabel _timerLabel;

	void Awake()
	{
		_instance = this;
		_hurryTimeTweenColor.enabled = false;
		_addTimeTweenScale.enabled = false;
		_hurryTimeTweenScale.duration = 1f;
		_timerLabel.cachedTransform.localScale = Vector3.one;
		_timerLabel.color = Color.white;
		gameObject.SetActive(false);
	}

	public static void AddTime(float time)
	{
		_instance._time += time;
		_instance._addTimeTweenScale.enabled = true;
		_instance._addTimeTweenScale.ResetToBeginning();
		_instance._addTimeTweenScale.PlayForward();
		_instance._addAction = true;
	}

	public void AddActionComplete()
	{
		_addAction = false;
		// Waits 0.2 seconds before turning the hurry scale tween back on and resetting this
		// object's scale.
		Invoke("AddActionCompleteEnd",0.2f);
	}

	void AddActionCompleteEnd()
	{
		_hurryTimeTweenScale.enabled = true;
		transform.localScale = Vector3.one;
	}
	
	void Update ()
	{
		if(_time>=0f)
		{
			_time -= Time.deltaTime;
			// With 12.345 seconds left, hundredths is 34.5 and the label reads 12:34.
			float hundredths = (_time - (int)_time)*100;
			_timerLabel.text = string.Format("{0}:{1}",((int)_time).ToString("D2"),((int)hundredths).ToString("D2"));
			if(_addAction==false)
			{
				// Between 4 and 10 seconds the tweens get durations of 0.5 seconds, and at 4 or
				// less they get 0.2. Above 10 they keep whatever state they had.
				if(_time<10f && _time>4f)
				{
					_hurryTimeTweenColor.enabled = true;
					_hurryTimeTweenColor.duration = 0.5f;
					_hurryTimeTweenScale.duration = 0.5f;
				}
				else if(_time<=4)
				{
					_hurryTimeTweenColor.enabled = true;
					_hurryTimeTweenColor.duration = 0.2f;
					_hurryTimeTweenScale.duration = 0.2f;
				}
			}
			else
			{
				_hurryTimeTweenScale.enabled = false;
				_hurryTimeTweenColor.enabled = false;
			}
		}
		else
		{
			Stop();
		}
	}

	public static void Play()
	{
		_instance._time = constTimer;
		_instance.gameObject.SetActive(true);
	}

	public static void Stop()
	{
		_instance._hurryTimeTweenScale.enabled = false;
		_instance._hurryTimeTweenColor.enabled = false;
		_instance._timerLabel.cachedTransform.localScale = Vector3.one;
		_instance._timerLabel.color = Color.white;
		_instance._timerLabel.text = "00:00";
		ZGGamePlay.Player._isHitModePlay = false;
		ZGPlayer.player.SetState((int)CHARACTER_STATE_TYPE.BLOCK_DIE);
		_instance.gameObject.SetActive(false);
	}

	public static void Clear()
	{
		_instance._hurryTimeTweenScale.enabled = false;
		_instance._hurryTimeTweenColor.enabled = false;
		_instance._timerLabel.cachedTransform.localScale = Vector3.one;
		_instance._timerLabel.color = Color.white;
		_instance._timerLabel.text = "00:00";
		ZGPlayer.player._isHitModePlay = false;
		ZGPlayer.player.SetState((int)CHARACTER_STATE_TYPE.HIT_MODE_CLEAR);
		_instance.gameObject.SetActive(false);
	}
}

/*
 * Twinkles a set of child sprites on unscaled time, so it keeps running when the time scale is 0.
 * Every 0.5 to 1 seconds, Update shows up to 2 or 3 hidden sprites, each fading in over 0.2
 * seconds after a random delay. ON then fades each sprite out and OFF hides it, both reached by
 * name when a tween finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZGHonorLight : MonoBehaviour
{
	public Transform[] _pos;
	float _time = 0f;
	public string _LspriteName = string.Empty;
	public string _SspriteName = string.Empty;

	List<UISprite> _spriteList = new List<UISprite>();

	void Awake()
	{
		// Entries of _pos without a UISprite are left out of the list, but OnEnable still hides
		// them.
		for(int i=0; i<_pos.Length; i++)
		{
			UISprite sprite = _pos[i].GetComponent<UISprite>();
			if(sprite!=null)
				_spriteList.Add(sprite);
		}
	}

	void OnEnable()
	{
		for(int i=0; i<_pos.Length; i++)
		{
			_pos[i].gameObject.SetActive(false);
		}
		_time = 0;
	}

	void Update ()
	{
		_time -= Time.unscaledDeltaTime;
		if(_time <= 0)
		{
			_time = Random.Range(0.5f,1f);
			int count = Random.Range(2,4);
			for(int i=0; i<_spriteList.Count; i++)
			{
				if(_spriteList[i].gameObject.activeSelf == false)
				{
					--count;
					_spriteList[i].gameObject.SetActive(true);
					_spriteList[i].alpha = 0f;
					TweenAlpha tween = TweenAlpha.Begin(_spriteList[i].gameObject,0.2f,1f);
					tween.delay = Random.Range(0,1f);
					if(tween!=null)
					{
						tween.eventReceiver = gameObject;
						tween.callWhenFinished = "ON";
					}
				}
				if(count <= 0)
					break;
			}
		}
	}

	void ON(TweenAlpha tween)
	{
		TweenAlpha.Begin(tween.gameObject,Random.Range(0.5f,1f), 0);
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "OFF";
	}

	void OFF(TweenAlpha tween)
	{
		tween.gameObject.SetActive(false);
	}
}

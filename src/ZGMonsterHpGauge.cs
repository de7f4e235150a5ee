/*
 * Draws a monster's HP as rows of sprites that follow the monster on the UI layer. MakeHP picks an
 * HP-per-sprite unit from the starting HP, lays out whole sprites plus one partial sprite, then
 * hides the gauge. UpdateHP subtracts damage, re-enables the right number of sprites and shows the
 * gauge for 3 seconds. LateUpdate keeps the gauge over the monster, hides its children off screen
 * and hides the gauge when the timer runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZGMonsterHpGauge : MonoBehaviour 
{
	public ZGMonster	_target;
	public MONSTER_HP_SIZE _sizeType;
	Transform _thisTRS;
	/// <summary>
	/// True while the children are hidden because the gauge is off screen.
	/// </summary>
	bool 	_childOff = false;
	List<UISprite> _hpSprite = new List<UISprite>();
	
	public Vector3			_offset = Vector3.zero;
	
	Color _largeColor = Color.white;
	static Color BORA = new Color(1, 0, 1, 1);
	
	/// <summary>
	/// Seconds left before the gauge hides itself; OnEnable and UpdateHP reset it to 3.
	/// </summary>
	float _autoOffTime = 3f;
	

	void Start()
	{
		_thisTRS = transform;
		// MakeHP ends by deactivating the gauge, so it stays hidden until UpdateHP shows it.
		MakeHP(_target);
		
		_offset.x = 0f;
		_offset.y = _target._monsterData.HP_Offset_Y;
	}
	
	void OnEnable()
	{
		_autoOffTime = 3f;
	}
	
	bool IsOnChild(Vector3 pos)
	{
		var cam = ZGMonsterHPManager.GetUICamera();
		
		if(cam != null)
		{
			Vector3 viewport = cam.WorldToViewportPoint(pos );
			// Anything within a 0.01 margin past a viewport edge counts as on screen. With no UI
			// camera the gauge is always treated as on screen.
			if( viewport.x < -0.01f || viewport.x > 1.01f ||
				viewport.y > 1.01f || viewport.y < -0.01f )
			{
				return false;
			}
		}
		return true;
	}
	
	void LateUpdate()
	{
		if(_target != null)
		{
			var ret = IsOnChild(_thisTRS.position);
			// Same as ret == _childOff, so children are toggled only when visibility changes.
			// Example: off screen (false) while children are shown (_childOff false) hides them.
			if( ret == (true == _childOff))
			{
					for(int i = 0 ; i < _thisTRS.childCount ; ++ i)
					{
						_thisTRS.GetChild(i).gameObject.SetActive(ret);
					}
				
				_childOff = !ret;
			}
			// Follows the monster each frame, with z flattened to 0 and the HP_Offset_Y offset
			// added.
			Vector3 seat = ZGMonsterHPManager.NewPosUIToPlay( _target._thisTRS.position);
			seat.z = 0;
			transform.position = seat + _offset;
		}
		else 
		{
			Destroy(gameObject);
		}
		
		if(_autoOffTime > 0f)
		{
			_autoOffTime -= Time.deltaTime;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	public void UpdateHP(int damage)
	{
		_autoOffTime = 3f;
		gameObject.SetActive(true);
		
		// A killing blow sets HP to 0 and destroys the gauge. _hpSprite becomes null, so no later
		// call may use it.
		if(damage >= _target._monsterData.HP)
		{
			_target._monsterData.HP = 0;
			
			_hpSprite.Clear();
			_hpSprite = null;
			
			Destroy(gameObject );
			
			return;
		}
		
		_target._monsterData.HP -= damage;
		
		for(int i = 0 ; i < _hpSprite.Count ; ++ i)
		{
			_hpSprite[i].enabled = false;
		}
		
		var hp = _target._monsterData.HP;
		// Units stay those of the size type chosen in MakeHP. Example: an XLARGE gauge at 934 HP
		// gives 0 full sprites, with sprite 0 filled to 0.934.
		int maxVal 	 = GetMakeCount(_sizeType, hp);
		var  restVal =	GetMakeRestValue(_sizeType, hp);
		
		for(int i = 0 ; i < maxVal ; ++ i)
		{
			_hpSprite[i].enabled = true;
		}

		if(restVal > 0f)
		{
			_hpSprite[maxVal].enabled = true;
			_hpSprite[maxVal].fillAmount = restVal;
		}
	}
	
	public void MakeHP(ZGMonster target)
	{
		_hpSprite.Clear();
		_target = target;
		var hp = _target._monsterData.HP;

        // The size type sets the HP per sprite: 10000, 1000, 100, 10 or 1. Example: 1234 HP is
        // XLARGE, giving 1 full sprite plus a 0.234 partial.
        if (hp >= 10000)
	  	{
	  		_sizeType = MONSTER_HP_SIZE.XXLARGE;
	  	}
	  	else if(hp >= 1000)
	  	{
	  		_sizeType = MONSTER_HP_SIZE.XLARGE;
	  	}
	  	else if(hp >= 100)
	  	{
	  		_sizeType = MONSTER_HP_SIZE.LARGE;
	  	}
	  	else if(hp >= 10)
	  	{
	  		_sizeType = MONSTER_HP_SIZE.MEDIUM;
	  	}
	  	else
	  	{
	  		_sizeType = MONSTER_HP_SIZE.SMALL;
	  	}
		
		Transform hpPrefab = null;
		switch(_sizeType)
		{
			case MONSTER_HP_SIZE.SMALL:
				hpPrefab = ZGDataContainer.GetPrefab("HP S Sprite");
				_largeColor = Color.white;
			break;
			case MONSTER_HP_SIZE.MEDIUM:
				hpPrefab = ZGDataContainer.GetPrefab("HP M Sprite");	
				_largeColor = Color.white;
			break;
			case MONSTER_HP_SIZE.LARGE:
				_largeColor = Color.red;
				hpPrefab = ZGDataContainer.GetPrefab("HP L Sprite");
			break;
			case MONSTER_HP_SIZE.XLARGE:
				_largeColor = Color.blue;
				hpPrefab = ZGDataContainer.GetPrefab("HP L Sprite");
			break;
			case MONSTER_HP_SIZE.XXLARGE:
				_largeColor = BORA;
				hpPrefab = ZGDataContainer.GetPrefab("HP L Sprite");
			break;
		}
		
		if(hpPrefab == null)
		{
			ZGLog.LogError("hpPrefab is Null");
			return;
		}
		
		int MaxCount = GetMakeCount(_sizeType, hp);
		var restHP	 = GetMakeRestValue(_sizeType, hp);
		int row = 0;
		int col = 0;
		
		int limitCount = 0;
		
		if(_sizeType == MONSTER_HP_SIZE.SMALL)
		{
			limitCount = MaxCount;
		}
		else
		{
			limitCount = restHP > 0f ? MaxCount + 1 : MaxCount;
		}
		
		// limitCount is the number of sprites in the first row, capped at 4, and the x formula
		// centres that row. For 1234 HP, limitCount is 2, so the sprites sit at x = -w and x = 0.
		limitCount = Mathf.Min(limitCount,4);
		
		for(int i = 0 ; i < MaxCount ; ++ i)
		{
			// Four sprites per row, with rows stacking upward by sprite height.
			col = i % 4;
			row = i / 4;
			
			Transform pattern = Instantiate(hpPrefab);
			pattern.parent = transform;
			
			pattern.localScale = Vector3.one;
			pattern.localPosition = Vector3.zero;
			
			if(pattern != null)
			{
				var sp = pattern.GetComponent<UISprite>();
				
				sp.color = _largeColor;
				
				if(sp != null)
				{
					pattern.localPosition = new Vector3(limitCount * sp.width * -0.5f + col * sp.width, row * sp.height);
					_hpSprite.Add(sp);
				}
			}
		}
		
		if(restHP > 0f)
		{
			Transform pattern = Instantiate(hpPrefab);
			pattern.parent = transform;
			pattern.localScale = Vector3.one;
			pattern.localPosition = Vector3.zero;
			
			
			// The partial sprite takes the column after the last full one. Example: with 2 full
			// sprites it lands at col 2, row 0.
			col = (++col) % 4;
			row = MaxCount / 4;
			
			if(pattern != null)
			{
				var sp = pattern.GetComponent<UISprite>();
				if(sp != null)
				{
					pattern.localPosition = new Vector3(limitCount * sp.width * -0.5f + col * sp.width, row * sp.height); 
					sp.fillAmount = restHP;
					_hpSprite.Add(sp);
				}
			}
		}
		
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Number of whole sprite units in maxHP; SMALL uses one sprite per HP.
	/// </summary>
	public int GetMakeCount(MONSTER_HP_SIZE size, int maxHP)
	{
		int count = 0;
		
		switch(size)
		{
			case MONSTER_HP_SIZE.XXLARGE:
				count = maxHP / 10000;
			break;
			case MONSTER_HP_SIZE.XLARGE:
				count = maxHP / 1000;
			break;
			case MONSTER_HP_SIZE.LARGE:
				count = maxHP / 100;
			break;
			case MONSTER_HP_SIZE.MEDIUM:
				count = maxHP / 10;
			break;
			case MONSTER_HP_SIZE.SMALL:
				count = maxHP;
			break;
		}
		
		return count;
	}
	
	/// <summary>
	/// Fraction of the next unit, from 0 up to just below 1. SMALL always returns 0, so small
	/// gauges never get a partial sprite.
	/// </summary>
	public float GetMakeRestValue(MONSTER_HP_SIZE size, int maxHP)
	{
		int anthorHP = 0;
		float rest = 0f;
		switch(size)
		{
			case MONSTER_HP_SIZE.XXLARGE:
				anthorHP = maxHP % 10000;
				rest =  anthorHP * 0.0001f ;
			break;
			case MONSTER_HP_SIZE.XLARGE:
				anthorHP = maxHP % 1000;
				rest =  anthorHP * 0.001f ;
			break;
			case MONSTER_HP_SIZE.LARGE:
				anthorHP = maxHP % 100;
				rest =  anthorHP * 0.01f;
			break;
			case MONSTER_HP_SIZE.MEDIUM:
				anthorHP = maxHP % 10;
				rest =  anthorHP * 0.1f;
			break;
		}
		
		return rest;
	}
}

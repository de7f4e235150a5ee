/*
 * Plays the gamble box sequence and grants its prize. Enabling the object drops the box from above
 * the screen, and when the drop ends the box shakes at intervals until it is touched. The opening
 * animation then speeds up while the screen whitens, and at full white SetData rolls either a
 * character or coins, updates achievements, quests and the player, and the box lifts away. The
 * per-frame step is swapped through the update delegate. Clk_Exit closes only once _exitWaitTIme
 * has run out after the opening, and it passes the result to _completeFunc.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZGGambleBox : MonoBehaviour
{
	public delegate void voidFuncGambleData(ZGGambleOpenData data);
	public delegate void voidFunction();

	public GameObject 	_backGroundMap;
	public GameObject	_playUI;
	public Camera		_camera;
	public UISpriteAnimation _ui2Danimation;
	public GameObject 	_touchObj;
	public UISprite 	_box;
	public UISprite		_lightSprite;
	public GameObject 	_effectGroup;
	public float		_boxPower = 10.0f;

	public UISprite		_characterObj;

	public UIWidget		_closeSprite;

	public voidFuncGambleData 	_completeFunc;

	public NGUILabelChange	_nameLabel;
	public UISprite 	_charSprite;

	public Transform 	_rCharacter;
	public Transform 	_rCoin;
	
	public GameObject 	_reStartButton;
	public GameObject 	_closeButton;
	
	private ZGGambleOpenData _retData = new ZGGambleOpenData();

	private Transform 	_thisTRS;
	/// <summary>
	/// Remaining shake strength. It falls by decreaseFactor per second, so with a factor of 1.0 a
	/// shake lasts one second.
	/// </summary>
	private float shake;
	public float  shakeAmount = .7f;
	public float  decreaseFactor = 1.0f;
	private Vector3  originalPos;
	/// <summary>
	/// Countdown shared by ShakeBox, AniAction and Clk_Box. It serves as the pause before each
	/// shake and as the tick interval of the opening animation.
	/// </summary>
	private float 	 _stopTIme = 1.0f;

	/// <summary>
	/// Counts down only while update is null; Clk_Exit needs it at zero or below.
	/// </summary>
	private float  _exitWaitTIme = 1.0f;
	
	private List<ZGExcelData_Knight> _gambleList = new List<ZGExcelData_Knight>();

	private voidFunction update;

	void Awake()
	{
		_thisTRS = transform;
	}
	
	private bool _playEffect_box_machine_drop	= false;

	void Init()
	{
		// A viewport y of 1.5 places the box half a screen above the top, so the 2-second tween to
		// the origin drops it into view.
		_thisTRS.position = _camera.ViewportToWorldPoint(new Vector3(0.5f, 1.5f, 0));
		
		TweenPosition pos = TweenPosition.Begin(_thisTRS.gameObject, 2f, Vector3.zero);

		pos.eventReceiver = gameObject;
		// NGUI calls DownFinished when the drop tween ends, which starts the shake stage.
		pos.callWhenFinished = "DownFinished";

		_ui2Danimation.framesPerSecond = 0;

		_box.spriteName = "UI_Gamble_Box2";
		_box.transform.localPosition = Vector3.zero;
		_characterObj.gameObject.SetActive(false);

		_touchObj.SetActive(false);
		_effectGroup.SetActive(false);
		_lightSprite.alpha = 0.0f;
		_closeSprite.alpha = 0.0f;
		
		update = null;
		_exitWaitTIme = 1.0f;

		_backGroundMap.SetActive(true);

		_playEffect_box_machine_drop = false;

		_playUI.SetActive(false);

		_rCharacter.gameObject.SetActive(true);
		_rCoin.gameObject.SetActive(true);
		
		_reStartButton.SetActive(false);
		_closeButton.SetActive(false);
	}
	
	void OnEnable()
	{
		Init();
	}

	void DownFinished()
	{
		originalPos = _thisTRS.localPosition;
		
		shake = 1;
		_stopTIme = 1.0f;
		update = ShakeBox;
	}

	void Update()
	{
		// Each reward object is hidden once it rises above the box's position.
		if (_rCharacter.gameObject.activeSelf || _rCoin.gameObject.activeSelf)
		{
			if (_rCharacter.position.y > _thisTRS.position.y)
			{
				_rCharacter.gameObject.SetActive(false);
			}

			if (_rCoin.position.y > _thisTRS.position.y)
			{
				_rCoin.gameObject.SetActive(false);
			}
		}

		if(update != null)
		{
			update();
		}
		else
		{
			_exitWaitTIme -= Time.deltaTime;
		}
	}

	void ShakeBox()
	{
		// Each cycle waits one second, shakes horizontally for about a second, then shows the
		// touch target and starts over, repeating until Clk_Box replaces this step.
		if(_stopTIme <= 0)
		{
			if (shake > 0)
		    {
		        Vector3 v = UnityEngine.Random.insideUnitSphere;
				v.y = 0.0f;
				v.z = 0.0f;
		        _thisTRS.localPosition = originalPos + v * shakeAmount;
		        shake -= Time.deltaTime * decreaseFactor;
		    }
		    else
		    {
				_stopTIme = 1.0f;
		        shake = 1;
		        _touchObj.SetActive(true);
		    }
		}
		else
		{
			_stopTIme -= Time.deltaTime;
		}
	}

	void AniAction()
	{
		// Every 0.1 seconds the animation frame rate rises by one, and the light sprite brightens
		// while the rate is between 11 and 29. Starting from 0, the alpha reaches about 1.28 by
		// rate 29, so at rate 30 it exceeds 0.8 and the box opens, roughly three and a half
		// seconds after the touch.
		if(_stopTIme < 0)
		{
			if(_playEffect_box_machine_drop == false)
			{
				ZGSoundMgr.PlaySound("box_machine_drop");
				_playEffect_box_machine_drop = true;
			}

			_ui2Danimation.framesPerSecond += 1;
			_stopTIme = 0.1f;

			if (_ui2Danimation.framesPerSecond > 10 && _ui2Danimation.framesPerSecond < 30)
			{
				WhiteScreen();
			}
			else if (_lightSprite.alpha > 0.8f)
			{
				_ui2Danimation.enabled = false;
				update = openAction;
				_lightSprite.alpha = 1.0f;

				_effectGroup.SetActive(true);
				_exitWaitTIme = 1.0f;
				
				SetData();
				ZGSoundMgr.PlaySound("box_open2");
			}
		}
		else
		{
			_stopTIme -= Time.deltaTime;
		}
	}

	void WhiteScreen()
	{
		// Each step adds 20% of the current alpha but never less than 0.02, so growth can start
		// from zero: 0.02, 0.04 … 0.10, then 0.12, 0.144 and so on.
		float alpha = Mathf.Max(_lightSprite.alpha, 0.1f);

		_lightSprite.alpha += alpha * 0.2f;
	}

	void openAction()
	{
		_box.cachedTransform.Translate(Vector3.up * Time.deltaTime * _boxPower);
		_lightSprite.alpha -= Time.deltaTime * 2.0f;
		
		_closeSprite.alpha += Time.deltaTime * 2.0f;

		// The light fades from 1 to 0 in half a second. Update then becomes null, so the exit
		// countdown starts.
		if (_lightSprite.alpha <= 0.0f)
		{
			update = null;
			_closeSprite.alpha = 0.8f;
		}
	}

	private bool isFirstGamble()
	{
		ZGExcelData_Achivement[] dataArr = ZGDataContainer.GetAchivementsList();
		ZGExcelData_Achivement achivement = null;
		for(int i=0; i<dataArr.Length; i++)
		{
			if (dataArr[i].TYPE == ACHIVEMENT_TYPE.GAMBLE)
			{
				achivement = dataArr[i];
				break;
			}
		}

		// Returns true when the player has no record for the first gamble achievement, or when
		// that record has neither a quest count nor a count above zero.
		for (int i = 0; i < ZGPlayerData._achivementData.Count; i++)
		{
			if (achivement.CODE.Equals(ZGPlayerData._achivementData[i].KEY))
			{
				if (ZGPlayerData._achivementData[i].QUEST_COUNT <= 0 && ZGPlayerData._achivementData[i].CNT <= 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		return true;
	}

	void SetData()
	{
		_characterObj.gameObject.SetActive(true);

		ZGExcelData_Knight[] allKnightDatas = ZGDataContainer.GetKnightGroup();
		_gambleList.Clear();

		foreach (ZGExcelData_Knight k in allKnightDatas)
		{
			if (k.ATTRIBUTE == KNIGHT_ATTRIBUTE.NORMAL
                && k.SEASON <= ZGWWW.Season)
			{
				_gambleList.Add(k);
			}
		}

		bool wonCharacter = false;

		// Random.Range with ints excludes the upper bound, so a value from 0 to 99 is drawn and a
		// character wins 10% of the time.
		if (UnityEngine.Random.Range(0, 100) < 10)
		{
			wonCharacter = true;
		}

		// The current character is copied first, so a coin result keeps the player's knight when
		// the player is re-initialised below.
		ZGPlayer.player._playerData.Copy(_retData.knight);

		if(wonCharacter)
		{
			ZGExcelData_Knight data = _gambleList[UnityEngine.Random.Range(0, _gambleList.Count)];

			if(data != null)
				data.Copy(_retData.knight);
			
			ZGPlayerData.BuyCharacter(_retData.knight);

			_nameLabel._item.Label.text = ZGLocalize.Text(data.UI_NAME);
			_charSprite.spriteName = data.NAME;
		}
		else
		{
			// The roll is 0 to 99. A roll of 0 (1%) gives 900–1000 coins, 1–2 (2%) gives 500–899,
			// 3–5 (3%) gives 200–499, 6–15 (10%) gives 100–199, 16–55 (40%) gives 20–49, and 56–99
			// (44%) gives 1–19.
			int roll = UnityEngine.Random.Range(0, 100);
			int reward = 0;
			string coinSprite = string.Empty;
			if (roll <= 0)
			{
				reward = UnityEngine.Random.Range(900, 1001);
				coinSprite = "gamble_coin4";
			}
			else if (roll < 3)
			{
				reward = UnityEngine.Random.Range(500, 900);
				coinSprite = "gamble_coin4";
			}
			else if (roll >= 3 && roll < 6)
			{
				reward = UnityEngine.Random.Range(200, 500);
				coinSprite = "gamble_coin3";
			}
			else if (roll >= 6 && roll < 16)
			{
				reward = UnityEngine.Random.Range(100, 200);
				coinSprite = "gamble_coin3";
			}
			else if (roll >= 16 && roll < 56)
			{
				reward = UnityEngine.Random.Range(20, 50);
				coinSprite = "gamble_coin2";
			}
			else
			{
				reward = UnityEngine.Random.Range(1, 20);
				coinSprite = "gamble_coin1";
			}

			// A first gamble replaces the rolled amount with 150–300 coins.
			if (isFirstGamble())
			{
				reward = UnityEngine.Random.Range(150, 301);
				coinSprite = "gamble_coin3";
			}
			 
			_nameLabel._item.Label.text = ZGLog.Msg(new string[]{reward.ToString(), " ", ZGLocalize.Text("ID_COIN")});
			_charSprite.spriteName = coinSprite;
			ZGPlayerData._coin += reward;

			ZGExcelData_Achivement[] dataAchi = ZGDataContainer.GetAchivementsList();
			for(int i = 0; i < dataAchi.Length; i++)
			{
				if (dataAchi[i].TYPE == ACHIVEMENT_TYPE.GAMBLE)
				{
					// Coin wins of up to 100 count toward the "Less100" achievement, and larger
					// wins count toward "Over101".
					if (reward <= 100)
					{
						if (dataAchi[i].TARGET_ID.Equals("Less100"))
						{
							ZGPlayerData.AddQuestCnt(dataAchi[i]);
						}
					}
					else
					{
						if (dataAchi[i].TARGET_ID.Equals("Over101"))
						{
							ZGPlayerData.AddQuestCnt(dataAchi[i]);
						}
					}
				}
			}
		}

		// Every gamble, whether it gave a character or coins, counts toward all gamble
		// achievements.
		ZGExcelData_Achivement[] dataAchi2 = ZGDataContainer.GetAchivementsList();
		for(int i=0; i<dataAchi2.Length; i++)
		{
			if(dataAchi2[i].TYPE == ACHIVEMENT_TYPE.GAMBLE)
			{
				ZGPlayerData.AddQuestCnt(dataAchi2[i]);
			}
		}

		ZGPlayer.player.Init(_retData.knight, ZGPlayer.player._playerWeaponData);
		// The player model is frozen while the box is shown; Clk_Exit sets the speed back to 1.
		ZGPlayer.player._animator.speed = 0.0f;

		ZGPlayerData._last_knight = _retData.knight.CODE;
		ZGWWW.Connect(ZGPlayer.player._setuserInfo);
		
		// Restart is offered only when more than 100 coins remain.
		if(ZGPlayerData._coin > 100)
			_reStartButton.SetActive(true);
        
        _closeButton.SetActive(true);

        ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.GAMBLE);
	}

	public void Clk_Box()
	{
		update = AniAction;
		_ui2Danimation.enabled = true;
		_touchObj.SetActive(false);
		// The first animation tick comes after half a second.
		_stopTIme = 0.5f;
	}

	public void Clk_Exit()
	{
		if(_exitWaitTIme <= 0)
		{
			if(_completeFunc != null)
			{
				_completeFunc(_retData);
			}
			// The callback is cleared, so a later session does not reuse it unless it is set
			// again.
			_completeFunc = null;

			gameObject.SetActive(false);
			_backGroundMap.SetActive(false);

			_playUI.SetActive(true);

			ZGSoundMgr.StopSound("box_open2");

			ZGPlayer.player._animator.speed = 1.0f;
		}
	}
}

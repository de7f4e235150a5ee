/*
 * Sells up to HEART_BUY_MAX_COUNT heart refills for coins, priced by stage and by how many have
 * already been bought. Awake builds five price tables, and GetMoney picks one by stage and indexes
 * it with ZGGamePlay.HeartBuyCount. Clk_Buy charges the price, refills health and drains the next
 * heart sprite. OnOpen fades the shop panel in and registers CloseAction for escape, and
 * CloseAction fades it out so that ShopClose can unregister it and deactivate the object.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class ZGHeartShopUI : MonoBehaviour
{

	public UISprite[] _heartSprite;
	public UIPanel _shopPanel;
	public UILabel _moneyLabel;
	public GameObject _soldOutObject;
	public GameObject _heartGroup;
	public UILabel _fulllabel;
	StageToMoney[] money = new StageToMoney[5];
	public int HEART_BUY_MAX_COUNT = 3;

	void Awake()
	{
		money[0] = new StageToMoney_50_80_100();
		money[1] = new StageToMoney_100_150_200();
		money[2] = new StageToMoney_200_300_400();
		money[3] = new StageToMoney_400_500_500();
		money[4] = new StageToMoney_500_600_700();
	}

	void OnEnable()
	{
		for(int i=0; i<_heartSprite.Length; i++)
		{
			// Slots below the bought count show empty. With HeartBuyCount 2, sprites 0 and 1 get 0
			// and the rest get 1.
			_heartSprite[i].fillAmount = (ZGGamePlay.HeartBuyCount > i) ? 0 : 1;  
		}
		RefreshUI();
		_fulllabel.gameObject.SetActive(false);
	}

	void RefreshUI()
	{
		// Once the limit is reached, the price label keeps its last text, since the group showing
		// it is hidden below.
		if(ZGGamePlay.HeartBuyCount < HEART_BUY_MAX_COUNT)
		{
			if(_moneyLabel!=null)
			{
				_moneyLabel.text = GetMoney(ZGGamePlay.Stage).ToString();
			}
		}
		_soldOutObject.SetActive(ZGGamePlay.HeartBuyCount >= HEART_BUY_MAX_COUNT);
		_heartGroup.SetActive(ZGGamePlay.HeartBuyCount < HEART_BUY_MAX_COUNT);
	}

	public void OnOpen()
	{
		// A second open while the panel is active does nothing, so the escape action is not
		// registered twice.
		if(_shopPanel.gameObject.activeSelf)
		{
			return;
		}

		_shopPanel.alpha = 0f;
		TweenAlpha tween = TweenAlpha.Begin(_shopPanel.gameObject,1f,1f);
		tween.eventReceiver = ZGUIManager._instance.gameObject;
		tween.callWhenFinished = string.Empty;
		_shopPanel.gameObject.SetActive(true);
		ZGUIManager.SetEscapeObject(CloseAction);
	}
	
	public void CloseAction()
	{
		_shopPanel.alpha = 1f;
		TweenAlpha tween = TweenAlpha.Begin(_shopPanel.gameObject,0.2f,0f);
		tween.eventReceiver = gameObject;
		tween.callWhenFinished = "ShopClose";
	}

	void ShopClose()
	{
		ZGUIManager.PopEscapeObject(CloseAction);
		gameObject.SetActive(false);
	}

	public void Clk_Buy()
	{
		int coin = GetMoney(ZGGamePlay.Stage);
		// Funds are checked before the limit, so a player short of coins sees the coin error even
		// when no purchases are left.
		if(ZGPlayerData._coin - coin < 0)
		{
			ZGUIManager.OpenErrorPopup(ZGLocalize.Text("ID_NotEnoughCoin"), null);
			return;
		}
		// A buy needs both a purchase left and a heart count below the limit. With purchases used
		// up but hearts below the limit, neither branch runs.
		if(ZGGamePlay.HeartBuyCount < HEART_BUY_MAX_COUNT && ZGPlayer.player.HEART_COUNT < HEART_BUY_MAX_COUNT)
		{
			ZGPlayerData._coin -= GetMoney(ZGGamePlay.Stage);
			ZGPlayer.player.RecoveryHP();
			// HeartBuyCount is read as the slot index and then raised, so the first buy drains
			// sprite 0.
			StartCoroutine(UpdateRecoveryHP(_heartSprite[ZGGamePlay.HeartBuyCount++]));
			RefreshUI();
			ZGPlayerInfoUi.Refresh();
		}
        else if (ZGPlayer.player.HEART_COUNT >= HEART_BUY_MAX_COUNT)
        {
            _fulllabel.gameObject.SetActive(true);
        }
	}

	IEnumerator UpdateRecoveryHP(UISprite sprite)
	{
		float acc = 0;
		while(sprite.fillAmount > 0)
		{
			// The step grows each frame by the running total acc, capped at 0.02, so the heart
			// drains faster as it goes.
			sprite.fillAmount -= acc + Time.deltaTime;
			acc = Mathf.Min(0.02f,acc + Time.deltaTime);
			yield return new WaitForSeconds(Time.deltaTime);
		}
		sprite.fillAmount = 0;
	}

	int GetMoney(int Stage)
	{
		// Makes Stage zero-based. Raw stages 1-2 use 50/80/100, 3-4 use 100/150/200, and so on.
		// Raw stage 9 and above fall to the default 500/600/700.
		Stage--;

		// Raw stage 5 becomes 4 and uses money[2], so the second heart bought there costs 300.
		switch(Stage)
		{
		case 0:
		case 1:
			return money[0].Money(ZGGamePlay.HeartBuyCount);
		case 2:
		case 3:
			return money[1].Money(ZGGamePlay.HeartBuyCount);
		case 4:
		case 5:
			return money[2].Money(ZGGamePlay.HeartBuyCount);
		case 6:
		case 7:
			return money[3].Money(ZGGamePlay.HeartBuyCount);
		default:
			return money[4].Money(ZGGamePlay.HeartBuyCount);
		}

	}
}
abstract class StageToMoney
{
	protected int[] money = new int[3];

	public StageToMoney()
	{
		money[0] = 0;
		money[1] = 1;
		money[2] = 2;
	}

	public int Money(int count)
	{
		// Counts of 3 or more have no price and return -1.
		if(count >= money.Length)
		{
			return -1;
		}
		return ObscuredInt.Decrypt(money[count]);
	}
}

class StageToMoney_50_80_100 : StageToMoney
{
	public StageToMoney_50_80_100()
	{
		money[0] = ObscuredInt.Encrypt(50);
		money[1] = ObscuredInt.Encrypt(80);
		money[2] = ObscuredInt.Encrypt(100);
	}
}

class StageToMoney_100_150_200 : StageToMoney
{
	public StageToMoney_100_150_200()
	{
		money[0] = ObscuredInt.Encrypt(100);
		money[1] = ObscuredInt.Encrypt(150);
		money[2] = ObscuredInt.Encrypt(200);
	}
}

class StageToMoney_200_300_400 : StageToMoney
{
	public StageToMoney_200_300_400()
	{
		money[0] = ObscuredInt.Encrypt(200);
		money[1] = ObscuredInt.Encrypt(300);
		money[2] = ObscuredInt.Encrypt(400);
	}
}

class StageToMoney_400_500_500 : StageToMoney
{
	public StageToMoney_400_500_500()
	{
		money[0] = ObscuredInt.Encrypt(400);
		money[1] = ObscuredInt.Encrypt(500);
		money[2] = ObscuredInt.Encrypt(500);
	}
}

class StageToMoney_500_600_700 : StageToMoney
{
	public StageToMoney_500_600_700()
	{
		money[0] = ObscuredInt.Encrypt(500);
		money[1] = ObscuredInt.Encrypt(600);
		money[2] = ObscuredInt.Encrypt(700);
	}
}

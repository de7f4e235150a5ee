/*
 * Runs one buy slot of the buff shop. SetSlot fills the icon, price and option text from a
 * tagBuffShopData and keeps an encrypted copy of the price. Clk_Buy checks coins and ownership,
 * adds the buff to the player, charges the coins and calls Apply. Apply either raises attack or
 * sets the auto start stage, then fills and sends the analytics fields. UpdateButton greys, locks
 * or hides the slot. SetSlot must run before the others, since they all read _data.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using System;

public class ZGShopBuffSlot : MonoBehaviour
{
	public const string _atk20spriteName = "UI_BuffShop_ATK";
	public const string _MV1spriteName = "UI_BuffShop_MV1";
	public const string _MV2spriteName = "UI_BuffShop_MV2";
	public const string _MV3spriteName = "UI_BuffShop_MV3";
	public const string _MV4spriteName = "UI_BuffShop_MV4";
	public const string _MV5spriteName = "UI_BuffShop_MV5";
	public const string _MV6spriteName = "UI_BuffShop_MV6";
	public const string _MV7spriteName = "UI_BuffShop_MV7";
	
	/// <summary>
	/// Key given to ObscuredInt for encryptCoin; the same constant is used for the Encrypt in
	/// SetSlot and both Decrypt calls in Clk_Buy.
	/// </summary>
	const int encryptKey = 9863;
	
	public UISprite _image;
	public UILabel _coinLabel;
	public NGUILabelChange _optionLabel;
	public Transform _scaleTRS;
	public Collider _buttonCollider;
	public UISprite _buttonImage;

	public GameObject _buttonShadowobject;

	tagBuffShopData _data;
	ZGBuffShopUI _shop;
	
	public GameObject _lockGroup;

	public UISprite _lockBossSprite;
	public UILabel _lockTimeLabel;
	public GameObject _lockTImeGroup;

	/// <summary>
	/// Encrypted price taken in SetSlot; Clk_Buy decrypts it and writes it back over
	/// _data._coinValue when they differ, so a later change to the plain price is undone before
	/// charging.
	/// </summary>
	int encryptCoin;
	
	/// <summary>
	/// Each MOVE_n maps to the sprite numbered n-1, e.g. MOVE_4 gives "UI_BuffShop_MV3"; any value
	/// not listed falls back to the attack sprite.
	/// </summary>
	string GetSpriteName(SHOP_BUFF type)
	{
		string spriteName = _atk20spriteName;
		switch(type)
		{
		case SHOP_BUFF.ATTACK_10 : spriteName = _atk20spriteName; break;
		case SHOP_BUFF.MOVE_2 : spriteName = _MV1spriteName; break;
		case SHOP_BUFF.MOVE_3 : spriteName = _MV2spriteName; break;
		case SHOP_BUFF.MOVE_4 : spriteName = _MV3spriteName; break;
		case SHOP_BUFF.MOVE_5 : spriteName = _MV4spriteName; break;
		case SHOP_BUFF.MOVE_6 : spriteName = _MV5spriteName; break;
		case SHOP_BUFF.MOVE_7 : spriteName = _MV6spriteName; break;
		case SHOP_BUFF.MOVE_8 : spriteName = _MV7spriteName; break;
		}
		return spriteName;
	}
	/// <summary>
	/// Keeps the shop and data for later clicks and refreshes; "n0" adds group separators, e.g.
	/// 12500 shows as "12,500" under an English culture.
	/// </summary>
	public void SetSlot(ZGBuffShopUI shop, tagBuffShopData shopData)
	{
		_shop = shop;
		_data = shopData;
		_image.spriteName = GetSpriteName(_data.SHOP_BUFF);
		_scaleTRS.localScale = _data._faceScl;
		_scaleTRS.localPosition = _data._facePos;
		_coinLabel.text = string.Format("{0:n0}", shopData._coinValue);
		_optionLabel.Set(_data.local_ID);

		// Taken from the same price shown on the label, so the check in Clk_Buy compares against
		// what the player saw.
		encryptCoin = ObscuredInt.Encrypt(shopData._coinValue, encryptKey);
	}
	public void Clk_Buy()
	{
		if(_data._coinValue != ObscuredInt.Decrypt(encryptCoin, encryptKey))
		{
			_data._coinValue = ObscuredInt.Decrypt(encryptCoin, encryptKey);
		}
		// A price equal to the coins is allowed and leaves zero.
		if(ZGPlayerData._coin - _data._coinValue >= 0)
		{
			// The ownership check stops the same buff value being added into _shopBuff twice.
			if(ZGPlayer.player.IsInShopBuff(_data.SHOP_BUFF) == false)
			{
				// The buff's enum value is added into the player's _shopBuff total, which
				// IsInShopBuff and UpdateButton later read.
				ZGPlayer.player._shopBuff += (int)_data.SHOP_BUFF;
				// Refreshes the shop's slots so this one turns grey now that the buff is owned.
				_shop.UpdateButton();
				ZGMenuProc_RePlay.GetCoinLabelDraw_MINUS(_buttonImage.cachedTransform, _data._coinValue);

				ZGPlayerData._coin -= _data._coinValue;

				// Apply uses the price only as the analytics value.
				Apply(_data._coinValue);
				ZGPlayerInfoUi.Refresh();
				ZGExcelLoader_DailyQuest.QuestPlay(DALILYQUEST_TYPE.SHOP,_data.SHOP_BUFF);
			}
		}
		else
		{
			//+ 돈없으니까 돈부터 만들어오셈 메세지
			ZGUIManager.OpenErrorPopup(ZGLocalize.Text("ID_NotEnoughCoin"), null);
		}
	}
	/// <summary>
	/// Attack is rebuilt from weapon DAMAGE plus _wlevel, raised by the knight's weapon skill.
	/// Example: DAMAGE 40, _wlevel 10, WEAPON_10 gives 50 + 5 = 55, and ATTACK_10 adds 10 for 65 in
	/// player.ATT. Other skills leave the sum unchanged.
	/// </summary>
	void Apply(int coin)
	{
		ZGExcelData_Knight player = ZGPlayer.player._playerData;
		ZGExcelData_Weapon weapon = ZGPlayer.player._playerWeaponData;
		int damage = weapon.DAMAGE + ZGPlayerData._wlevel;
		float calcDamage = damage;
		switch(player.SKILL)
		{
		// INCREASE is a percentage, e.g. 20 adds a fifth of the damage.
		case KNIGHT_SKILL.WEAPON: 		calcDamage += (calcDamage * (player.INCREASE*0.01f)); break;
		case KNIGHT_SKILL.WEAPON_15: 	calcDamage += (calcDamage * (0.15f)); break;
		case KNIGHT_SKILL.WEAPON_10: 	calcDamage += (calcDamage * (0.1f)); break;
		case KNIGHT_SKILL.WEAPON_5: 	calcDamage += (calcDamage * (0.05f)); break;
		}
		// Only the category is set here; each case below sets action, label and value.
		AnalysticInfo.category = AnalysticInfo.Category.Consumption; // 돌 소비 광고
		switch(_data.SHOP_BUFF)
		{
		case SHOP_BUFF.ATTACK_10 : 
			calcDamage += 10; 
			// The cast truncates, e.g. 57.5 becomes 57.
			damage = (int)calcDamage;
			player.ATT = damage;
			ZGPlayerInfoUi.Refresh();

			AnalysticInfo.action = AnalysticInfo.Action.Buff; // 기본 공격력 구매
			AnalysticInfo.label = AnalysticInfo.Label.Inc_Attack;
			AnalysticInfo.value = coin;
			break;
		case SHOP_BUFF.MOVE_2 : 
			// Each move buff sets the auto stage to the number in its name.
			ZGPlayer.player._autoStage = 2;
			AnalysticInfo.action = AnalysticInfo.Action.Buff; // 보스 스킵
			AnalysticInfo.label = AnalysticInfo.Label.Jump2;
			AnalysticInfo.value = coin;
			break;
		case SHOP_BUFF.MOVE_3 : 
			ZGPlayer.player._autoStage = 3;
			AnalysticInfo.action = AnalysticInfo.Action.Buff; // 보스 스킵
			AnalysticInfo.label = AnalysticInfo.Label.Jump3;
			AnalysticInfo.value = coin;
			break;
		case SHOP_BUFF.MOVE_4 : 
			ZGPlayer.player._autoStage = 4;
			AnalysticInfo.action = AnalysticInfo.Action.Buff; // 보스 스킵
			AnalysticInfo.label = AnalysticInfo.Label.Jump4;
			AnalysticInfo.value = coin;
			break;
		case SHOP_BUFF.MOVE_5 : 
			ZGPlayer.player._autoStage = 5;
			AnalysticInfo.action = AnalysticInfo.Action.Buff; // 보스 스킵
			AnalysticInfo.label = AnalysticInfo.Label.Jump5;
			AnalysticInfo.value = coin;
			break;
		case SHOP_BUFF.MOVE_6 : 
			ZGPlayer.player._autoStage = 6;
			AnalysticInfo.action = AnalysticInfo.Action.Buff; // 보스 스킵
			AnalysticInfo.label = AnalysticInfo.Label.Jump6;
			AnalysticInfo.value = coin;
			break;
		case SHOP_BUFF.MOVE_7 : 
			ZGPlayer.player._autoStage = 7;
			AnalysticInfo.action = AnalysticInfo.Action.Buff; // 보스 스킵
			AnalysticInfo.label = AnalysticInfo.Label.Jump7;
			AnalysticInfo.value = coin;
			break;
		case SHOP_BUFF.MOVE_8 : 
			ZGPlayer.player._autoStage = 8;
			AnalysticInfo.action = AnalysticInfo.Action.Buff; // 보스 스킵
			AnalysticInfo.label = AnalysticInfo.Label.Jump8;
			AnalysticInfo.value = coin;
			break;
		}
		// Runs for every buff; a value not listed in the switch sends analytics with only the
		// category set.
		ZGGamePlay.OnChangeButtonState(false);
		FuncManager.Analystic();
	}
	/// <summary>
	/// The attack slot is disabled once owned. Owning any move buff disables all move slots, so at
	/// most one can be bought here. A move slot is also replaced by a boss lock or a day countdown.
	/// </summary>
	public void UpdateButton()
	{
		TimeSpan ts = TimeSpan.MinValue;
		_lockGroup.SetActive(false);

		_lockTImeGroup.SetActive(false);

		switch(_data.SHOP_BUFF)
		{
		case SHOP_BUFF.ATTACK_10 :
			if(ZGPlayer.player.IsInShopBuff(_data.SHOP_BUFF) == true)
			{
				_buttonCollider.enabled = false;
				_buttonImage.color = Color.gray;
			}
			else
			{
				_buttonCollider.enabled = true;
				_buttonImage.color = Color.white;
			}
			break;
		case SHOP_BUFF.MOVE_2 :
		case SHOP_BUFF.MOVE_3 :
		case SHOP_BUFF.MOVE_4 :
		case SHOP_BUFF.MOVE_5 :
		case SHOP_BUFF.MOVE_6 :
		case SHOP_BUFF.MOVE_7 :
		case SHOP_BUFF.MOVE_8 :
			_lockGroup.SetActive(false);
			// Checks every move buff, not only this slot's.
			if(ZGPlayer.player.IsInShopBuff(SHOP_BUFF.MOVE_2) == true || ZGPlayer.player.IsInShopBuff(SHOP_BUFF.MOVE_3) == true|| 
			   ZGPlayer.player.IsInShopBuff(SHOP_BUFF.MOVE_4) == true|| ZGPlayer.player.IsInShopBuff(SHOP_BUFF.MOVE_5) == true ||
			ZGPlayer.player.IsInShopBuff(SHOP_BUFF.MOVE_6) == true|| ZGPlayer.player.IsInShopBuff(SHOP_BUFF.MOVE_7) == true||
			ZGPlayer.player.IsInShopBuff(SHOP_BUFF.MOVE_8) == true)
			{
				_buttonCollider.enabled = false;
				_buttonImage.color = Color.gray;
			}
			else
			{
				_buttonCollider.enabled = true;
				_buttonImage.color = Color.white;
			}
			
			// For MOVE_n the boss index is n-1 and the open-time check gets n, e.g. MOVE_3 uses
			// boss 2 and check 3.
			ZGExcelData_Monster bossData = null;

			if(_data.SHOP_BUFF == SHOP_BUFF.MOVE_2)
			{
				bossData = ZGDataContainer.GetMonsterBoss(1);
				_lockBossSprite.spriteName = "UI_face_slime king";
				ts = ZGBuffShopUI.isOpenTimeCheck(2);
			}
			else if(_data.SHOP_BUFF == SHOP_BUFF.MOVE_3)
			{
				bossData = ZGDataContainer.GetMonsterBoss(2);
				_lockBossSprite.spriteName = "UI_face_goblin king-1";
				ts = ZGBuffShopUI.isOpenTimeCheck(3);
			}
			else if(_data.SHOP_BUFF == SHOP_BUFF.MOVE_4)
			{
				bossData = ZGDataContainer.GetMonsterBoss(3);
				_lockBossSprite.spriteName = "UI_face_skull king1-1";
				ts = ZGBuffShopUI.isOpenTimeCheck(4);
			}
			else if(_data.SHOP_BUFF == SHOP_BUFF.MOVE_5)
			{
				bossData = ZGDataContainer.GetMonsterBoss(4);
				_lockBossSprite.spriteName = "UI_face_wizard king1-1";
				ts = ZGBuffShopUI.isOpenTimeCheck(5);
			}
			else if(_data.SHOP_BUFF == SHOP_BUFF.MOVE_6)
			{
				bossData = ZGDataContainer.GetMonsterBoss(5);
				_lockBossSprite.spriteName = "UI_face_orc king1-1";
				ts = ZGBuffShopUI.isOpenTimeCheck(6);
			}
			else if(_data.SHOP_BUFF == SHOP_BUFF.MOVE_7)
			{
				bossData = ZGDataContainer.GetMonsterBoss(6);
				_lockBossSprite.spriteName = "UI_face_golem king1-1";
				ts = ZGBuffShopUI.isOpenTimeCheck(7);
			}
			else if(_data.SHOP_BUFF == SHOP_BUFF.MOVE_8)
			{
				bossData = ZGDataContainer.GetMonsterBoss(7);
				_lockBossSprite.spriteName = "UI_face_death knight1-1";
				ts = ZGBuffShopUI.isOpenTimeCheck(8);
			}

			if(_data.SHOP_BUFF != SHOP_BUFF.ATTACK_10)
			{
				// With no whole day left on the span, the player's best record decides. Example:
				// APPEAR 30 and _best 25 gives the boss-face lock; _best 30 shows the buy parts.
				if(ts.Days <= 0)
				{
					if(bossData.APPEAR > ZGPlayerData._best)
					{
						_lockGroup.SetActive(true);
						// Resizes the lock sprite to the boss face just set.
						_lockBossSprite.MakePixelPerfect();
						_buttonShadowobject.SetActive(false);
						_buttonImage.gameObject.SetActive(false);
						_image.gameObject.SetActive(false);
						_optionLabel.gameObject.SetActive(false);
						
						_lockTImeGroup.SetActive(false);
					}
					else
					{
						_buttonImage.gameObject.SetActive(true);
						_image.gameObject.SetActive(true);
						_optionLabel.gameObject.SetActive(true);
						_buttonShadowobject.SetActive(true);
						_lockTImeGroup.SetActive(false);
					}
				}
				else
				{
					// Shows the remaining whole days through the localized format and hides both
					// the buy parts and the boss lock.
					string time_text = ZGLocalize.Text("ID_BUFFSTAGE_OPEN");
					_lockTimeLabel.text = string.Format(time_text,ts.Days);

					_lockGroup.SetActive(false);
					_buttonShadowobject.SetActive(false);
					_buttonImage.gameObject.SetActive(false);
					_image.gameObject.SetActive(false);
					_optionLabel.gameObject.SetActive(false);
					
					_lockTImeGroup.SetActive(true);
				}
				
			}



			break;
		}
	}
}

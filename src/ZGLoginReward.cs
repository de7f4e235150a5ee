/*
 * Holds login-reward state: whether the reward UI should open, the reward day kept
 * ObscuredInt-encrypted, and a fixed table of six coin amounts, also stored encrypted.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class ZGLoginReward
{
	public bool _uiOpen;

	private int _supportCoin;

	public int COIN_DAY
	{
		get
		{
			return ObscuredInt.Decrypt(this._supportCoin);
		}
		set
		{
			this._supportCoin = ObscuredInt.Encrypt(value);
		}
	}

	private int[] COIN = new int[6];

	public ZGLoginReward()
	{
		this.COIN[0] = ObscuredInt.Encrypt(300);
		this.COIN[1] = ObscuredInt.Encrypt(400);
		this.COIN[2] = ObscuredInt.Encrypt(500);
		this.COIN[3] = ObscuredInt.Encrypt(800);
		this.COIN[4] = ObscuredInt.Encrypt(1000);
		this.COIN[5] = ObscuredInt.Encrypt(1500);
	}

	public void SetData(int supportCoin, bool supportCoin_check)
	{
		this._uiOpen = supportCoin_check;
		this.COIN_DAY = supportCoin;
	}

	public int GetCoin()
	{
		int index = 0;
		// The day is read from the shared ZGWWW.LoginReward, not from this instance. Day 2 has no
		// case and, like any unlisted day, maps to index 0. For example, day 3 gives index 2,
		// which is 500 coins.
		switch (ZGWWW.LoginReward.COIN_DAY)
		{
		case 0:
			index = 0;
			break;
		case 1:
			index = 1;
			break;
		case 3:
			index = 2;
			break;
		case 4:
			index = 3;
			break;
		case 5:
			index = 4;
			break;
		case 6:
			index = 5;
			break;
		}
		return ObscuredInt.Decrypt(this.COIN[index]);
	}

	public string GetCODE()
	{
		return "K049";
	}
}

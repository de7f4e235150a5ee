/*
 * Maps a monster HP size to the heart sprite name shown for it.
 */
using UnityEngine;
[System.Serializable]
public static class ZGConstString 
{
	public const string _hpSName = "heart1";
	public const string _hpMName = "heart2";
	public const string _hpLName = "heart3";
	public static string GetMonsterHPSpriteName(MONSTER_HP_SIZE size)
	{
		switch(size)
		{
		case MONSTER_HP_SIZE.SMALL: 
			return _hpSName;
		case MONSTER_HP_SIZE.MEDIUM: 
			return _hpMName;
		case MONSTER_HP_SIZE.LARGE:
		case MONSTER_HP_SIZE.XLARGE:
		case MONSTER_HP_SIZE.XXLARGE:
			return _hpLName;
		// LARGE, XLARGE and XXLARGE share heart3, and any other value falls back to the small
		// heart.
		default : return _hpSName;
		}
	}
}

/*
 * Serializable table mapping a code to an iOS string and an Android string. Both lookups share a
 * linear search that takes the first entry whose CODE matches exactly. Both return an empty string
 * when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ZGCoinData
{
	public List<ZGCoinInfo>	_coinInfo = new List<ZGCoinInfo>();

	public string GetCodeAndroid(string code)
	{
		ZGCoinInfo coin = GetCode(code);
		if(coin != null)
		{
			return coin.ANDROID;
		}
		
		return string.Empty;
	}
	public string GetCodeiOS(string code)
	{
		ZGCoinInfo coin = GetCode(code);
		if(coin != null)
		{
			return coin.IOS;
		}

		return string.Empty;
	}

	private ZGCoinInfo GetCode(string code)
	{
		for(int ii = 0; ii < _coinInfo.Count; ++ii)
		{
			if(_coinInfo[ii].CODE.Equals(code))
			{
				return _coinInfo[ii];
			}
		}
		
		return null;
	}
}

[System.Serializable]
public class ZGCoinInfo
{
	public string CODE = string.Empty;
	public string IOS = string.Empty;
	public string ANDROID = string.Empty;
}

/*
 * Fills one ranking row from a ZGRankInfo: bar colour by rank, rank and score text, character
 * sprite from the Knight table, name, country flag, device icon and medal counts. Each widget is
 * optional and skipped when unassigned, and a null info leaves the row untouched. Init is virtual
 * so ZGRankSlot_Honor can rewrite the rank text afterwards.
 */
using UnityEngine;

public class ZGRankSlot : MonoBehaviour
{
	/// <summary>
	/// Color takes components from 0 to 1, so 255 and 204 are divided by 255, giving gold as (1,
	/// 0.8, 0).
	/// </summary>
	public static Color _gold = new Color(255/255f,204/255f,0);
	public static Color _silver = new Color(204/255f,204/255f,204/255f);
	public static Color _bronze = new Color(0.7f,0.5f,0.2f);

	public UILabel _rankLabel;
	public UILabel _scorelabel;

	public UISprite _characterSprite;

	public UILabel _idLabel;
	public UISprite _countrySprite;
	public UISprite _deviceSprite;

	public UISprite _barSprite;

	public UILabel _goldMedalCnt;
	public UILabel _sliverMedalCnt;
	public UILabel _bronzeMedalCnt;

	public virtual void Init(ZGRankInfo rankInfo)
	{
		if(rankInfo == null)
		{
			return;
		}

		//rank bar 색변경
		if(_barSprite != null)
		{
			// Ranks 1, 2 and 3 get gold, silver and bronze. Any other rank, including 0, resets to
			// white, so a reused row drops an earlier medal colour.
			switch(rankInfo.RANK)
			{
				case 1: // gold
				{
					_barSprite.color = _gold;
					break;
				}

				case 2: // silver
				{
					_barSprite.color = _silver;
					break;
				}

                case 3: // bronze
				{
					_barSprite.color = _bronze;
					break;
				}

				default:
				{
					_barSprite.color = Color.white;
					break;
				}
			}
		}

		//등수
		if(_rankLabel != null)
		{
			_rankLabel.text = rankInfo.RANK.ToString();
		}

		//점수
		if(_scorelabel != null)
		{
			_scorelabel.text = rankInfo.SCORE.ToString();
		}

		//캐릭터 이미지
		if(_characterSprite != null && string.IsNullOrEmpty(rankInfo.KNIGHT) == false)
		{
			ZGExcelData_Knight excelData = (ZGExcelData_Knight)ZGDataContainer.GetExcelData("Knight",rankInfo.KNIGHT);

			if(excelData != null)
			{
				_characterSprite.spriteName = excelData.NAME;
			}
		}
		
		//아이디
		if(_idLabel != null)
		{
			_idLabel.text = rankInfo.NAME;
		}
	
		//국가코드
		if(_countrySprite != null)
		{
			// A missing code or "0" hides the flag; otherwise the code itself is the sprite name.
			if(string.IsNullOrEmpty(rankInfo.COUNTRY_CODE) || rankInfo.COUNTRY_CODE.Equals("0"))
			{
				_countrySprite.gameObject.SetActive(false);
			}
			else
			{
				_countrySprite.spriteName = rankInfo.COUNTRY_CODE;

				_countrySprite.gameObject.SetActive(true);
			}
		}
		
		//os 상태
		if(_deviceSprite != null)
		{
			switch(rankInfo.DEVICE)
			{
				// NONE hides the device icon and the platforms show it again, so a reused row
				// shows its platform.
				case RANK_DEVICE_TYPE.NONE:
				{
					_deviceSprite.gameObject.SetActive(false);
					break;
				}
				case RANK_DEVICE_TYPE.ANDROID:
				{
					_deviceSprite.spriteName = "android_image";
					_deviceSprite.gameObject.SetActive(true);
					break;
				}
				case RANK_DEVICE_TYPE.IOS:
				{
					_deviceSprite.spriteName = "ios_image";
					_deviceSprite.gameObject.SetActive(true);
					break;
				}
			}
		}


		//확장된 리스트에 해당되는 메데일
		if(_goldMedalCnt != null)
		{
			// A count of zero or less shows as "0", so negative counts never appear.
			_goldMedalCnt.text = rankInfo._goldCnt <= 0 ? "0" : rankInfo._goldCnt.ToString();
		}

		if(_sliverMedalCnt != null)
		{
			_sliverMedalCnt.text = rankInfo._silverCnt <= 0 ? "0" : rankInfo._silverCnt.ToString();
		}

		if(_bronzeMedalCnt != null)
		{
			_bronzeMedalCnt.text = rankInfo._bronzeCnt <= 0 ? "0" : rankInfo._bronzeCnt.ToString();
		}
	
	}

}

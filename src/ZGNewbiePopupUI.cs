/*
 * Newbie package popup. Clk_Buy fills the analytics fields and starts a store purchase, with Buy
 * as the success callback. Buy removes the package UI, closes the popup, opens the mailbox and
 * sends analytics events. SetDayStartPackage and GetLimitedDay_K056 write and read a deadline,
 * stored as ticks in PlayerPrefs, that depends on owning character K056.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZGNewbiePopupUI : MonoBehaviour {
	
	public const string NEWBIE_PACKAGE_1 = "NEWBIE_PACKAGE_1";
	public const string KNIGHT_1_CODE = "K056";
	
	public ZGStartPackageUI _packageUI;
	
	public void OnOpen()
	{
		gameObject.SetActive(true);
	}
	
	public void Clk_Cancle()
	{
		gameObject.SetActive(false);
	}

	public void Clk_Buy()
    {
        AnalysticInfo.category = AnalysticInfo.Category.InApp;
        AnalysticInfo.action = AnalysticInfo.Action.com_ixdeza_rol_120;
        AnalysticInfo.label = AnalysticInfo.Label.None;
        AnalysticInfo.value = 7200f;

        ZG1758IAB.Purchase("com.ixdeza.rol.120", Buy, null);
    }

    private void Buy()
    {
		if(_packageUI != null)
		{
			Destroy( _packageUI.gameObject );
		}
		
		Clk_Cancle();
		
		ZGUIManager._instance.Clk__mailBox();
		
        FuncManager.Analystic();

		if(AnalysticInfo.category == AnalysticInfo.Category.InApp && AnalysticInfo.action != AnalysticInfo.Action.None)
		{
			Dictionary<string, string> purchaseData = new Dictionary<string, string>();
			purchaseData.Add("af_quantity", "1");
			AppsFlyer.trackRichEvent(AnalysticInfo.action.ToString(), purchaseData);
		}

		// The first-payment event is sent once; afEvent2 and the AppsFlyerEvent2 pref mark it as
		// sent.
		if(string.IsNullOrEmpty(ZGAppsflyer.instance.afEvent2))
		{
			ZGAppsflyer.instance.afEvent2 = "Y";
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("af_quantity", "1");
            AppsFlyer.trackRichEvent("The First Payment", data);
			PlayerPrefs.SetString("AppsFlyerEvent2", "Y");
        }
    }
	
	public static void SetDayStartPackage()
	{
		if(ZGPlayerData.IsinCharacter(KNIGHT_1_CODE))
		{
			if(string.IsNullOrEmpty(PlayerPrefs.GetString("NEWBIE_PACKAGE_1_K056_TICK", string.Empty)))
			{
				// The deadline is one year and one day from now, written only if none is stored.
				// Not owning the character clears it.
				System.DateTime nowTime = System.DateTime.Now.AddYears(1);
				
				nowTime = nowTime.AddDays(1);
				
				PlayerPrefs.SetString("NEWBIE_PACKAGE_1_K056_TICK", nowTime.Ticks.ToString());
			}
		}
		else
		{
			PlayerPrefs.SetString("NEWBIE_PACKAGE_1_K056_TICK", string.Empty);
		}
	}

	public static string GetLimitedDay_K056()
	{
		var ticks 	= PlayerPrefs.GetString("NEWBIE_PACKAGE_1_K056_TICK");
		
		if(string.IsNullOrEmpty(ticks))
		{
			return string.Empty;
		}
		
		var dt 		= new System.TimeSpan(long.Parse(ticks));
		var ndt 	= new System.TimeSpan(System.DateTime.Now.Ticks);
		var result 	= dt - ndt;
		
		// Whole days left, truncated, with a floor of 1. Example: 10.7 days gives "10", and a
		// passed deadline gives "1".
		int retDay 	= (int)result.TotalDays;
		
		return Mathf.Max(retDay, 1).ToString();
	}
}

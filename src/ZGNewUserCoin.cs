/*
 * On click, clears the event flag, hides itself, adds 1000 coins and refreshes player info.
 */
using UnityEngine;

public class ZGNewUserCoin : MonoBehaviour
{
	public void Clk_NewUser1000Coin()
	{
		ZGPacket_EVENT_2.EventPlay = false;
		
		gameObject.SetActive(false);
		ZGPlayerData._coin += 1000;
		ZGPlayerInfoUi.Refresh();
	}
}

/*
 * Keeps the most recently awakened instance as a static singleton, requests the event_1 ad on
 * Start, and shows it on click only once it is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZG_Trinity : MonoBehaviour
{

	// singleton
	public static ZG_Trinity	instance		= null;
	void	Awake()
	{
		instance	= this;
	}

	// Use this for initialization
	void	Start()
	{
		OpenClikManager.instance.Request(OpenClikManager.AdType.event_1);
	}

	// Clk
	public void	Clk_Promotion()
	{
		if (OpenClikManager.instance.IsAdReady == true)
		{
			OpenClikManager.instance.Show(OpenClikManager.AdType.event_1);
		}
	}
}

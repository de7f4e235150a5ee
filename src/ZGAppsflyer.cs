/*
 * At start, loads the two stored AppsFlyer event flags into public fields and sets the SDK key.
 * FuncManager later reads and updates afEvent1.
 */
using UnityEngine;

/// <summary>
/// 어플스플라이어 셋팅이다.
/// </summary>
public class ZGAppsflyer : MonoBehaviour
{
    public static ZGAppsflyer instance = null;
    void Awake ()
    {
        instance = this;
    }

	// Use this for initialization
	void Start()
    {
        afEvent1 = PlayerPrefs.GetString ("AppsFlyerEvent1");
        afEvent2 = PlayerPrefs.GetString ("AppsFlyerEvent2");

        AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
	}

    /// <summary>
    /// Kept out of Unity serialization, so Inspector data cannot replace the values loaded from
    /// PlayerPrefs.
    /// </summary>
    [System.NonSerialized]
    public string afEvent1 = string.Empty;

    [System.NonSerialized]
    public string afEvent2 = string.Empty;
}

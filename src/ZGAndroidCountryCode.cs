using UnityEngine;

public class ZGAndroidCountryCode : MonoBehaviour
{
	private void Awake()
	{
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.solrinia.JarTest.Main");
		if (cls_UnityPlayer != null)
		{
			FuncManager.countryCode = cls_UnityPlayer.CallStatic<string>("GetTest", new object[0]);
		}
	}
}

/*
 * On Awake, calls a static method of an Android Java class through AndroidJavaClass and stores its
 * string result in FuncManager.countryCode.
 */
using UnityEngine;

public class ZGAndroidCountryCode : MonoBehaviour
{
	private void Awake()
	{
		AndroidJavaClass mainClass = new AndroidJavaClass("com.solrinia.JarTest.Main");
		if (mainClass != null)
		{
			FuncManager.countryCode = mainClass.CallStatic<string>("GetTest", new object[0]);
		}
	}
}

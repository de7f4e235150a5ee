/*
 * Holds the server version string and code passed to SetData and compares the version with the one
 * in a "BundleVersion" prefab under Resources. The prefab and its ZGBundleVersionData component
 * are loaded on first use and cached in static fields. A missing prefab or component makes the
 * local version "0". IsUpdate also copies the local version into _bundleVersion.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public static class ZGVersion
{
	public static int		_version_code = 0;
	public static string	_version = string.Empty;
	public static string	_bundleVersion = string.Empty;
	public static string	_bundleID = string.Empty;
	private static GameObject VersionObject = null;

	public static bool IsLoaded = false;
	private static ZGBundleVersionData bundleData_com = null;
	/// <summary>
	/// Returns null while the prefab or component is absent, and retries the component lookup on
	/// later calls until it is found.
	/// </summary>
	private static ZGBundleVersionData bundleData{
		get{
			if(VersionObject == null)
				VersionObject = Resources.Load("BundleVersion") as GameObject;
			
			if(VersionObject != null && bundleData_com == null)
				bundleData_com = VersionObject.GetComponent<ZGBundleVersionData>();
			
			return bundleData_com;
		}
	}
	
	public static bool IsUpdate
	{
		get
		{
			if(VersionObject == null)
				VersionObject = Resources.Load("BundleVersion") as GameObject;

			string localVersion = string.Empty;
			if(bundleData != null)
			{
				localVersion = bundleData.BundleVersion;
			}
			else
			{
				localVersion = "0";
			}

			_bundleVersion = localVersion;

			// float.Parse throws on text that is not a number, and dotted versions with more than
			// one dot will not parse. Both versions use "." whatever the device's locale.
			float localF = float.Parse(localVersion, System.Globalization.CultureInfo.InvariantCulture);
			float serverF = 0f;
			if(string.IsNullOrEmpty(_version) == false)
			{
				serverF = float.Parse(_version, System.Globalization.CultureInfo.InvariantCulture);
			}

			// Compared as floats, so "1.10" reads as 1.1 and is lower than "1.2". An empty server
			// version counts as 0, so no update is reported.
			return (localF < serverF );
		}
	}

	public static void SetData(string version,int code)
	{
		IsLoaded = true;
		_version_code = code;
		_version = version;
	}

	public static string BundleID
	{
		get
		{
			if(VersionObject == null)
				VersionObject = Resources.Load("BundleVersion") as GameObject;

			// Looks up the component on each call instead of using the cached one.
			ZGBundleVersionData versionManager = null;
			if(VersionObject != null)
				versionManager = VersionObject.GetComponent<ZGBundleVersionData>();
			
			if(versionManager != null)
			{
				return versionManager.BundleID;
			}
			
			return string.Empty;
		}
	}

	public static string BundleVersion
	{
		get
		{
			string localVersion = string.Empty;
			if(bundleData != null)
			{
				localVersion = bundleData.BundleVersion;
			}
			else
			{
				localVersion = "0";
			}

			return localVersion;
		}
	}
}

using UnityEngine;

/// <summary>
/// The build's version, on the "BundleVersion" prefab. BundleVersion must parse as a float.
/// </summary>
public class ZGBundleVersionData : MonoBehaviour
{
    public string BundleVersion = "1.0";
    public string BundleID = string.Empty;
}

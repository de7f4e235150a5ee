// Stand-in for the OpenClik ad manager: an ad service that never serves an ad. Request and Show are
// logged; IsAdReady stays false. Written for this project, not the plug-in's code.
using UnityEngine;

public class OpenClikManager
{
    public enum AdType { event_1 }

    public static readonly OpenClikManager instance = new OpenClikManager();

    OpenClikManager() { }

    public bool IsAdReady { get { return false; } }
    public void Request(AdType type) { Debug.Log("[ads] request " + type); }
    public void Show(AdType type) { Debug.Log("[ads] show " + type + ": no ad to show"); }
}

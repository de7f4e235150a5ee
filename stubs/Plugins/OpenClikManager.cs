// Stand-in for the OpenClik ad manager: an ad service that never serves an ad. Request and Show are
// recorded; IsAdReady stays false. Written for this project, not the plug-in's code.
using System.Collections.Generic;
using UnityEngine;

public class OpenClikManager
{
    public enum AdType { event_1 }

    public static readonly OpenClikManager instance = new OpenClikManager();

    public readonly List<AdType> Requested = new List<AdType>();
    public readonly List<AdType> Shown = new List<AdType>();

    OpenClikManager() { }

    public bool IsAdReady { get { return false; } }
    public void Request(AdType type) { Requested.Add(type); Debug.Log("[ads] request " + type); }
    public void Show(AdType type) { Shown.Add(type); Debug.Log("[ads] show " + type + ": no ad to show"); }
}

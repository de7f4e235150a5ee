// Stand-in for Google Analytics for Unity v3 (GoogleAnalyticsV3, a MonoBehaviour the game instantiates
// from a prefab and sends "Init"): no network; every hit (session start/stop, screen, event) is recorded
// in GoogleAnalyticsV3.Hits. Written for this project, not the plug-in's code.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public sealed class Hit
    {
        public string Kind;            // "session start", "session end", "screen" or "event"
        public string Screen;
        public string Category, Action, Label;
        public long Value;
        public override string ToString() { return Kind + " " + (Kind == "event" ? Category + "/" + Action + "/" + Label + "/" + Value : Screen); }
    }

    /// <summary>Every hit of every tracker, in order.</summary>
    public static readonly List<Hit> Hits = new List<Hit>();

    public string androidTrackingCode;
    public string IOSTrackingCode;

    public void Init()
    {
        Debug.Log("[analytics] tracker " + (Application.platform == RuntimePlatform.IPhonePlayer ? IOSTrackingCode : androidTrackingCode) + " initialised");
    }

    public void StartSession() { Record(new Hit { Kind = "session start" }); }
    public void StopSession() { Record(new Hit { Kind = "session end" }); }
    public void LogScreen(string title) { Record(new Hit { Kind = "screen", Screen = title }); }
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Record(new Hit { Kind = "event", Category = eventCategory, Action = eventAction, Label = eventLabel, Value = value });
    }

    public void DispatchHits() { }

    void Record(Hit hit)
    {
        Hits.Add(hit);
        Debug.Log("[analytics] " + hit);
    }
}

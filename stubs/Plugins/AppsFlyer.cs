// Stand-in for the AppsFlyer SDK's static AppsFlyer class: no network; every rich event (name and a copy
// of its values) is recorded for the host and tests to read. Written for this project, not the plug-in's
// code.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public sealed class Event
    {
        public string Name;
        public Dictionary<string, string> Values;
        public override string ToString() { return Name + " {" + string.Join(", ", Values) + "}"; }
    }

    public static readonly List<Event> Events = new List<Event>();

    public static void setAppsFlyerKey(string key) { }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        var e = new Event { Name = eventName, Values = new Dictionary<string, string>(eventValues ?? new Dictionary<string, string>()) };
        Events.Add(e);
        Debug.Log("[appsflyer] " + e);
    }
}

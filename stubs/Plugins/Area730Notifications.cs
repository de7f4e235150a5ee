// Stand-in for Area730's Android local notifications plug-in (namespaces Area730, Area730.Notifications):
// NotificationBuilder makes a Notification; AndroidNotifications.scheduleNotification records it (id,
// title, body, delay) in AndroidNotifications.Scheduled instead of posting it to a device. Written for this project, not the plug-in's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Area730
{
    // The game names this namespace only in a using; a namespace needs a type to exist.
    internal static class Area730Placeholder { }
}

namespace Area730.Notifications
{
    public sealed class Notification
    {
        public int Id { get; internal set; }
        public string Title { get; internal set; }
        public string Body { get; internal set; }
        public TimeSpan Delay { get; internal set; }
        public int Defaults { get; internal set; }
        public override string ToString() { return "#" + Id + " \"" + Title + "\" \"" + Body + "\" in " + Delay; }
    }

    public class NotificationBuilder
    {
        readonly Notification _n;
        public NotificationBuilder(int id, string title, string body) { _n = new Notification { Id = id, Title = title, Body = body }; }
        public NotificationBuilder setDelay(TimeSpan delay) { _n.Delay = delay; return this; }
        public NotificationBuilder setDefaults(int flags) { _n.Defaults = flags; return this; }
        public Notification build()
        {
            return new Notification { Id = _n.Id, Title = _n.Title, Body = _n.Body, Delay = _n.Delay, Defaults = _n.Defaults };
        }
    }

    public static class AndroidNotifications
    {
        /// <summary>Notifications scheduled, in order; one with the id of an earlier one replaces it.</summary>
        public static readonly List<Notification> Scheduled = new List<Notification>();

        public static void scheduleNotification(Notification notification)
        {
            Scheduled.RemoveAll(n => n.Id == notification.Id);
            Scheduled.Add(notification);
            Debug.Log("[notifications] scheduled " + notification);
        }
    }
}

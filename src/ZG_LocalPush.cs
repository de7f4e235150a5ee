/*
 * Schedules an Android local notification with a fixed title. The hour and minute give a delay
 * from now, not a time of day.
 */
using UnityEngine;
using System;
using Area730;
using Area730.Notifications;
using UnityEngine.UI;

public class ZG_LocalPush : MonoBehaviour
{
    public static ZG_LocalPush instance = null;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
    }



    public void LocalPushNotification(int id, string text, int hour, int minute )
    {
        string title = "左左右右!!";

        // Seconds are always zero, so hour 1 and minute 30 give a delay of ninety minutes.
        TimeSpan delay = new TimeSpan(hour, minute, 0);
        NotificationBuilder builder = new NotificationBuilder(id, title, text);
        builder.setDelay(delay).setDefaults(-1);
        AndroidNotifications.scheduleNotification(builder.build());
    }
}

// Simple Android Notifications (Assets.SimpleAndroidNotifications): plain stand-in that prints what is scheduled.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Event
    }

    public static class NotificationManager
    {
        static int lastId;

        /// <summary>
        /// Only counts and prints; unlike the plugin, nothing appears on the device after the
        /// delay.
        /// </summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            lastId++;
            EngineHost.Print("Notification scheduled in " + delay.TotalHours + " h: " + title + " - " + message);
            return lastId;
        }

        public static void CancelAll()
        {
            EngineHost.Print("Notifications: all cancelled");
        }
    }
}

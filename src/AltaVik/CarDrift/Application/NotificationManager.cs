/*
 * Implements INotificationManager by delegating to the static NotificationManager of the
 * SimpleAndroidNotifications plugin, named in full because this class shares its name; sends use
 * the app icon with the Event small icon and return the plugin's result.
 */
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

namespace AltaVik.CarDrift.Application
{
    public class NotificationManager : INotificationManager
    {
        public void CancelAll()
        {
            Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
        }
        public int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor)
        {
           return Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(delay, title, message, smallIconColor, NotificationIcon.Event);
        }
    }
}

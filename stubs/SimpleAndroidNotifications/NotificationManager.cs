// Stand-in for the Simple Android Notifications plug-in (Assets.SimpleAndroidNotifications.NotificationManager):
// local notifications are kept and logged, not shown. Compiled into the game's assembly beside the plug-in's
// NotificationParams.cs and NotificationIcon.cs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        private static int _lastId;

        /// <summary>
        /// The notifications scheduled and not cancelled.
        /// </summary>
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            var notification = new NotificationParams
            {
                Id = ++_lastId,
                Delay = delay,
                Title = title,
                Message = message,
                Ticker = message,
                SmallIcon = smallIcon,
                SmallIconColor = smallIconColor
            };
            Scheduled.Add(notification);
            Debug.Log($"[Notifications] #{notification.Id} in {delay:hh\\:mm\\:ss}: {title} - {message}");
            return notification.Id;
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
            Debug.Log("[Notifications] CancelAll");
        }
    }
}

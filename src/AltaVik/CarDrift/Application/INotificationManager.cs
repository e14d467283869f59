/*
 * Sends a notification after a delay with a title, message and small-icon color, returning an int,
 * and can cancel all notifications.
 */
using System;
using UnityEngine;

namespace AltaVik.CarDrift.Application
{
    public interface INotificationManager
    {
        void CancelAll();

        int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor);
    }
}

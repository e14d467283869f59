/*
 * Analytics sink that sends named custom events with a string-keyed parameter dictionary and
 * receives application pause changes.
 */
using System.Collections.Generic;

namespace AltaVik.Statistic
{
    public interface IAnalyticsService
    {
        void SendCustomEvent(string eventName, Dictionary<string, object> parameters);
        void OnApplicationPause(bool pauseStatus);
    }
}

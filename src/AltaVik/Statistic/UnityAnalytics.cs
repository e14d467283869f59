/*
 * Sends each custom event to Unity Analytics and flushes immediately; pause notifications are
 * ignored.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace AltaVik.Statistic
{
    public class UnityAnalytics : IAnalyticsService
    {
        public void SendCustomEvent(string eventName, Dictionary<string, object> parameters)
        {
            // Parameters must be non-null; an empty dictionary uses the overload without
            // parameters.
            if (parameters.Count > 0)
            {
                Analytics.CustomEvent(eventName, parameters);
            }
            else
            {
                Analytics.CustomEvent(eventName);
            }

            Analytics.FlushEvents(); 
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            
        }
    }
}

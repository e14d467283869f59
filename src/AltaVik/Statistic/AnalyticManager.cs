/*
 * Sends custom events to Unity Analytics, GameAnalytics and Facebook, and does nothing at all when
 * the app was started by an Android test-loop intent. Win, Fail and Start also become
 * GameAnalytics progression events. Facebook events raised before its SDK finishes initializing
 * are queued by name and sent along with the first event logged after it is ready.
 */
using System.Collections.Generic;
using Facebook.Unity;
using GameAnalyticsSDK;
using UnityEngine.Analytics;
using UnityEngine;

namespace AltaVik.Statistic
{
    public class AnalyticManager : IAnalyticsService
    {
        private readonly Dictionary<string, Dictionary<string, object>> _delayedEvents;
        private UnityAnalytics _unityAnalytics = new UnityAnalytics();

        private readonly bool _testLoop;
        public AnalyticManager()
        {
            // In a test loop neither SDK is initialized and the queue stays null; SendCustomEvent
            // returns before touching it.
            _testLoop = IsTestLoop();
            if (!_testLoop)
            {
                _delayedEvents = new Dictionary<string, Dictionary<string, object>>();
                FB.Init(FB.ActivateApp);
                GameAnalytics.Initialize();
            }
        }

        public void SendCustomEvent(string eventName, Dictionary<string, object> parameters)
        {
            if (_testLoop) return;

            _unityAnalytics.SendCustomEvent(eventName, parameters);

            switch (eventName)
            {
                // These three require a "Level" entry in parameters; without it the lookup throws
                // KeyNotFoundException.
                case "Win":
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, parameters["Level"].ToString());
                    break;
                case "Fail":
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, parameters["Level"].ToString());
                    break;
                case "Start":
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, parameters["Level"].ToString());
                    break;
            }
            if (FB.IsInitialized)
            {
                FB.LogAppEvent(eventName, null, parameters);
                // Queued events are sent after the current one, so Facebook receives them out of
                // their original order.
                foreach (var key in _delayedEvents.Keys)
                {
                    FB.LogAppEvent(key, null, _delayedEvents[key]);
                }
                _delayedEvents.Clear();
            }
            else
            {
                // Keyed by event name, so the queue holds at most one entry per name.
                _delayedEvents.Add(eventName, parameters);
            }
            
        }
        public void OnApplicationPause(bool pauseStatus)
        {
            // Only resuming matters: Facebook's app activation is sent again each time the app
            // returns from pause.
            if (pauseStatus)
            {
                return;
            }

            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
        }

        private bool IsTestLoop()
        {
            // Reads the action of the intent that launched the current Android activity.
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            var intent = activity.Call<AndroidJavaObject>("getIntent");
            string action = intent.Call<string>("getAction");
            Debug.Log(action);
            return action == "com.google.intent.action.TEST_LOOP";
        }
    }
}

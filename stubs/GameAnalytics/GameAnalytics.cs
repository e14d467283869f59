// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics): init and progression events are
// logged; command-center values are the given default unless a test sets one. Compiled into the game's
// assembly beside the SDK's GA_Models.cs.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        /// <summary>
        /// Remote values by key; empty unless a test sets one.
        /// </summary>
        public static readonly Dictionary<string, string> CommandCenterValues = new Dictionary<string, string>();

        public static void Initialize()
        {
            Debug.Log("[GameAnalytics] Initialize");
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Debug.Log($"[GameAnalytics] Progression {progressionStatus} {progression01}");
        }

        public static string GetCommandCenterValueAsString(string key, string defaultValue)
        {
            return CommandCenterValues.TryGetValue(key, out var value) ? value : defaultValue;
        }
    }
}

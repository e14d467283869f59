/*
 * Notifications are on only when the GameAnalytics remote key ab_notification reads On; its
 * fallback is Off.
 */
using GameAnalyticsSDK;

namespace Assets.Scripts.Model {
    public class GameAnalyticConfig : IGameConfig {
        public bool NotificationIsActive =>
            GameAnalytics.GetCommandCenterValueAsString("ab_notification", "Off") == "On";
    }
}

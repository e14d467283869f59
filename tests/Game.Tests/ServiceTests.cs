/*
 * Checks that AnalyticManager fans one custom event out to the Analytics, GameAnalytics and
 * Facebook logs, and that a test-loop launch silences all three. It also checks that building a
 * Driver cancels notifications and then schedules a daily one only when a remote flag is on.
 * Results are read from the captured Output text and the stub notification list.
 */
using System.Collections.Generic;
using AltaVik.Statistic;
using GameAnalyticsSDK;
using Player;
using UnityEngine;
using Xunit;
using Notifications = Assets.SimpleAndroidNotifications.NotificationManager;

namespace Game.Tests
{
    public class ServiceTests : EngineTest
    {
        /// <summary>
        /// Builds the single-entry Level map that each event carries.
        /// </summary>
        private static Dictionary<string, object> Level(int level) => new Dictionary<string, object> { { "Level", level } };

        [Fact]
        public void EventsFanOutAndFacebookHoldsThemUntilItIsReady()
        {
            var analytics = new AnalyticManager();
            analytics.SendCustomEvent("Start", Level(3));
            Assert.Contains("[Analytics] CustomEvent Start Level=3", Output);
            Assert.Contains("[GameAnalytics] Progression Start 3", Output);
            // On the first frame nothing reaches Facebook. After Engine.Frame the held Start event
            // is logged, and it appears after Win.
            Assert.DoesNotContain("LogAppEvent", Output);

            Engine.Frame();
            // Win maps to a GameAnalytics Complete progression. DailyReward must not produce an
            // Undefined progression but still reaches Facebook.
            analytics.SendCustomEvent("Win", Level(3));
            analytics.SendCustomEvent("DailyReward", Level(3));
            Assert.Contains("[GameAnalytics] Progression Complete 3", Output);
            Assert.DoesNotContain("Progression Undefined", Output);
            var win = Output.IndexOf("[Facebook] LogAppEvent Win Level=3");
            Assert.True(win >= 0 && Output.IndexOf("[Facebook] LogAppEvent Start Level=3") > win);
            Assert.Contains("[Facebook] LogAppEvent DailyReward", Output);
        }

        [Fact]
        public void ATestLoopLaunchSendsNothing()
        {
            // The launch action is set before the manager is built, so neither the event nor the
            // pause callback writes to any service log.
            AndroidJavaObject.LaunchAction = "com.google.intent.action.TEST_LOOP";
            var analytics = new AnalyticManager();
            analytics.SendCustomEvent("Fail", Level(2));
            analytics.OnApplicationPause(false);

            Assert.DoesNotContain("[Analytics]", Output);
            Assert.DoesNotContain("[GameAnalytics]", Output);
            Assert.DoesNotContain("[Facebook]", Output);
        }

        [Theory]
        [InlineData("On", 1)]
        [InlineData("Off", 0)]
        public void TheMenuSchedulesADailyNotificationWhenTheRemoteFlagIsOn(string flag, int count)
        {
            // The flag is set before the Driver is built. Both cases cancel all notifications, and
            // only "On" leaves one scheduled about 24 hours ahead.
            GameAnalytics.CommandCenterValues["ab_notification"] = flag;
            new Driver();

            Assert.Contains("[Notifications] CancelAll", Output);
            Assert.Equal(count, Notifications.Scheduled.Count);
            Assert.All(Notifications.Scheduled, n => Assert.InRange(n.Delay.TotalHours, 23.99, 24.01));
        }
    }
}

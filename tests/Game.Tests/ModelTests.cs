/*
 * Checks the game's model layer against a stubbed engine: player settings kept in PlayerPrefs,
 * quest tables for fixed, random and boss levels, the daily reward cycle, CSV localization by
 * device language, and compact number formatting. Each test builds fresh objects and reads results
 * back through the game's own APIs, using the Output log and resource hook that EngineTest
 * supplies.
 */
using System;
using System.Globalization;
using System.Linq;
using AltaVik.CarDrift.Application;
using AltaVik.Data;
using AltaVik.Localization;
using AltaVik.Statistic;
using Assets.Scripts.Model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ModelTests : EngineTest
    {
        [Fact]
        public void PlayerStatsKeepLevelAndMuteAcrossInstancesAndStarts()
        {
            var stats = new PlayerStats();
            Assert.Equal(1, stats.Level);
            Assert.False(stats.Mute);

            stats.Level = 4;
            stats.Mute = true;
            // The second PlayerStats is built after a prefs reload, so its Level 4 and Mute true
            // must come from PlayerPrefs rather than from the first instance.
            PlayerPrefs.Reload();

            var again = new PlayerStats();
            Assert.Equal(4, again.Level);
            Assert.True(again.Mute);
        }

        [Fact]
        public void QuestManagerServesConfiguredAndRandomLevels()
        {
            var quests = new QuestManager();

            // Level 1 has one iteration and no quests. Level 2 has two iterations with blue and
            // green quests, and its first iteration uses blue and simple balls.
            Assert.Equal(1, quests.GetIterations(1));
            Assert.Empty(quests.GetQuest(1));
            Assert.Equal(2, quests.GetIterations(2));
            Assert.Equal(new[] { BallType.Blue, BallType.Green }, quests.GetQuest(2).Select(q => q.BallType));
            Assert.Equal(new[] { BallType.Blue, BallType.Simple }, quests.GetBalls(2, 0));

            // Randomizing level 8 between the two calls for level 7 shows that a level's random
            // quests depend only on its number, so level 7 gets the same ball types both times.
            quests.RandomizeQuests(7);
            var first = quests.GetQuest(7).Select(q => q.BallType).ToList();
            quests.RandomizeQuests(8);
            quests.RandomizeQuests(7);
            Assert.Equal(first, quests.GetQuest(7).Select(q => q.BallType));
            Assert.InRange(quests.GetIterations(7), 3, 4);

            // Level 10 is a boss and 9 is not, and the boss's iteration count is int.MaxValue.
            // Level 15's three quests are sorted before comparing because their order is random.
            Assert.True(quests.Boss(10));
            Assert.False(quests.Boss(9));
            Assert.Equal(int.MaxValue, quests.GetIterations(10));
            quests.RandomizeQuests(15);
            Assert.Equal(new[] { BallType.Blue, BallType.Green, BallType.Red }, quests.GetQuest(15).Select(q => q.BallType).OrderBy(t => t));

            // The third argument is the precision in decimal places, so 0.35 and 0.2 are compared
            // to three digits.
            Assert.Equal(0.35f, quests.GetTargetSquare(6, 2), 3);
            Assert.Equal(0.2f, quests.GetTargetSquare(20, 0), 3);
        }

        [Fact]
        public void DailyRewardCyclesOnceADay()
        {
            var notifications = new NotificationManager();
            var reward = new DailyReward(new UnityAnalytics(), notifications);
            // The first claim pays 0 and schedules exactly one notification.
            Assert.Equal(0, reward.GetReward());
            Assert.Single(Assets.SimpleAndroidNotifications.NotificationManager.Scheduled);

            // Each of the six claims first backdates the last reward time by 30 hours so that a
            // reward is due. The amounts run 500, 1000, 3000, 5000 and 8000, then wrap back to
            // 500.
            var rewards = Enumerable.Range(0, 6).Select(_ =>
            {
                PlayerPrefs.SetString("LastRewardTimeKey", DateTime.UtcNow.AddHours(-30).ToString(CultureInfo.InvariantCulture));
                return reward.GetReward();
            }).ToList();

            Assert.Equal(new[] { 500, 1000, 3000, 5000, 8000, 500 }, rewards);
            // Claiming again without backdating returns 0, and about 24 hours remain until the
            // next reward.
            Assert.Equal(0, reward.GetReward());
            Assert.InRange(reward.LeftToReward.TotalHours, 23.9, 24);
            Assert.Contains("CustomEvent DailyReward afterTimeInHours=6, reward=500", Output);
        }

        [Theory]
        [InlineData(SystemLanguage.English, "Level complete!")]
        [InlineData(SystemLanguage.Russian, "Уровень пройден!")]
        [InlineData(SystemLanguage.Ukrainian, "Уровень пройден!")]
        [InlineData(SystemLanguage.Japanese, "Level complete!")]
        [InlineData(SystemLanguage.Portuguese, "Nível concluído!", "\r\n")]
        public void LocalizationShowsTheDeviceLanguage(SystemLanguage language, string text, string newline = "\n")
        {
            // The device language is set before the provider is built. Ukrainian gets the Russian
            // text and Japanese the English text. The Portuguese case also rewrites the CSV with
            // CRLF line endings to show those still parse.
            UnityEngine.Application.systemLanguage = language;
            WithResource("Localization.csv", csv => csv.Replace("\n", newline), () =>
            {
                var localization = new LocalizationProvider();

                Assert.Equal(text, localization.GetLocalized("Win"));
                // A missing key returns a "Key … not found" message instead of throwing.
                Assert.Equal("Key Nope not found", localization.GetLocalized("Nope"));
            });
        }

        [Theory]
        [InlineData(1500, "1.5k")]
        [InlineData(2000000, "2M")]
        [InlineData(999, "999")]
        [InlineData(0, "0")]
        [InlineData(-1500, "-1.5k")]
        public void ToSiAddsTheMetricPrefix(int value, string text)
        {
            // ToSi gives 1.5k and 2M, leaves 999 and 0 unchanged and keeps the minus sign; null is
            // passed as the second argument.
            Assert.Equal(text, value.ToSi(null));
        }
    }
}

/*
 * Daily reward cycle stored under fixed keys: the last claimed index, the reward amounts and the
 * UTC time of the last claim. A reward becomes claimable one day after that time. GetReward then
 * advances the index cyclically, records the claim, reports it to analytics and schedules a
 * notification for the next one. The constructor replaces any pending notifications with one for
 * the current wait.
 */
using AltaVik.Statistic;
using System;
using System.Collections.Generic;
using System.Globalization;
using AltaVik.Data;
using UnityEngine;

namespace AltaVik.CarDrift.Application
{
    public class DailyReward : IDailyReward
    {
        private readonly IAnalyticsService _analyticsService;
        private readonly INotificationManager _notificationManager;
        private readonly PrefsPropertyInt _lastRewardIndex;
        private readonly PrefsPropertyList<int> _rewardsList;
        private readonly PrefsPropertyString _lastRewardTime;

        public DailyReward(IAnalyticsService analyticsService, INotificationManager notificationManager)
        {
            _analyticsService = analyticsService;
            _notificationManager = notificationManager;
            // Starts at -1 so the first claim lands on index 0.
            _lastRewardIndex = new PrefsPropertyInt("LastRewardIndexKey", -1);
            _rewardsList = new PrefsPropertyList<int>("DailyRewardListKey", new List<int>{500, 1000, 3000, 5000, 8000});
            // Defaulting to now means a fresh install waits a full day before the first reward.
            _lastRewardTime = new PrefsPropertyString("LastRewardTimeKey", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));

            _notificationManager.CancelAll();
            var result = LeftToReward;
            if (result.TotalSeconds > 0)
            {
                _notificationManager.SendWithAppIcon(result, "Car Drift", "Daily reward is ready!", Color.white);
            }
        }

        public TimeSpan LeftToReward
        {
            get
            {
                // Positive while waiting, negative once more than a day has passed; parsing uses
                // the invariant culture the time was written with.
                return DateTime.Parse(_lastRewardTime.Value, CultureInfo.InvariantCulture).AddDays(1) - DateTime.UtcNow;
            }
        }

        public List<int> RewardList => _rewardsList.List;
        public int LastRewardIndex 
        {
            get => _lastRewardIndex.Value;
            private set => _lastRewardIndex.Value = value;
        }

        public int GetReward()
        {
            if (LeftToReward.TotalSeconds < 0)
            {
                var index = _lastRewardIndex.Value;
                // Wraps through the list: with five amounts, -1 becomes 0 (500) and 4 becomes 0
                // again.
                index = (index + 1) % RewardList.Count;
                // Hours is the hours component of the overdue time, not the total.
                _analyticsService.SendCustomEvent("DailyReward", new Dictionary<string, object> {{"afterTimeInHours", LeftToReward.Negate().Hours},{"reward", RewardList[index]}});
                LastRewardIndex = index;
                // Recording now makes LeftToReward about one day, so the notification below is
                // scheduled for the next claim.
                _lastRewardTime.Value = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
            
                var result = LeftToReward;
                if (result.TotalSeconds > 0)
                {
                    _notificationManager.SendWithAppIcon(result, "Car Drift", "Daily reward is ready!", Color.white);
                }
                
                return RewardList[index];
            }

            // Zero means the reward is not ready yet.
            return 0;
        }
    }
}

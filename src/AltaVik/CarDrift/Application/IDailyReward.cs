/*
 * Exposes the time left until the next reward, the reward list, the last reward index, and
 * GetReward, which returns an int.
 */
using System.Collections.Generic;

namespace AltaVik.CarDrift.Application
{
    public interface IDailyReward
    {
        System.TimeSpan LeftToReward { get; }
        List<int> RewardList { get; }
        int LastRewardIndex { get; }

        int GetReward();
    }
}

/*
 * Per-level quest source: iteration count, quest elements, ball types and target Square per
 * iteration, a boss flag, and randomization.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Model
{
    public interface IQuestManager
    {
        int GetIterations(int level);
        List<BallCollectingElement> GetQuest(int level);
        List<BallType> GetBalls(int level, int iteration);
        void RandomizeQuests(int level);
        float GetTargetSquare(int level, int iteration);
        bool Boss(int level);
    }
}

/*
 * Editable asset data for quest progression: per level, an ordered list of iterations, each a list
 * of ball elements. QuestManager loads it from Resources and keys the entries by LevelValue.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Model
{
    [CreateAssetMenu(fileName = "ProgressionConfigDb", menuName = "ProgressionConfigDb")]
    public class ProgressionConfigDb : ScriptableObject
    {
        public List<LevelDefenition> ProgressionLevelDefenition;
    }
    
    [System.Serializable]
    public class LevelDefenition
    {
        public int LevelValue;
        public List<IterationDefenition> Level;
    }

    [System.Serializable]
    public class IterationDefenition
    {
        public List<BallCollectingElement> Iteration;
    }
}

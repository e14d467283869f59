/*
 * Supplies each level's quest content: the balls to collect, how many iterations the level has,
 * and how small the target gets. Levels listed in the ProgressionConfigDb asset use their entries.
 * Levels past the highest listed one use _randomQuest, which RandomizeQuests builds from a
 * level-seeded generator, so that call has to come before those levels are read. Every fifth level
 * is a boss level: GetBalls merges all of its iterations and GetIterations puts no limit on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Widgets;
using UnityEngine;
using AltaVik.Provider;
using Random = System.Random;

namespace Assets.Scripts.Model
{
    public class QuestManager : IQuestManager
    {
        /// <summary>
        /// Start value of the target for each iteration index. Indices 0 and 1 already equal the
        /// 0.2 end value, so those iterations stay at 0.2 at every level.
        /// </summary>
        private float[] _startTargetSquare = { 0.2f, 0.2f, 0.5f, 0.9f };

        /// <summary>
        /// Iteration counts for levels 1 and 2, read as _iterations[level - 1]. These take priority
        /// over any asset entry for those levels.
        /// </summary>
        private List<int> _iterations = new List<int>() { 1, 2 };

	    /// <summary>
	    /// Asset entries keyed by LevelValue. A repeated LevelValue makes Dictionary.Add throw in
	    /// the constructor.
	    /// </summary>
	    private Dictionary<int, LevelDefenition> _quests = new Dictionary<int, LevelDefenition>();

        private LevelDefenition _randomQuest = new LevelDefenition();

        public QuestManager()
        {
            // The asset must sit in a Resources folder under this exact name, because the loop
            // below uses the result directly.
            var db = Resources.Load<ProgressionConfigDb>("ProgressionConfigDb");

            foreach (var questInfo in db.ProgressionLevelDefenition)
            {
                _quests.Add(questInfo.LevelValue, questInfo);
            }
        }

        /// <summary>
        /// The checks run in order: boss levels return int.MaxValue, levels 1 and 2 return their
        /// fixed counts, asset levels return their iteration count, and anything else returns the
        /// count of the last randomized quest. Level 10 therefore gives int.MaxValue even if the
        /// asset lists it.
        /// </summary>
        public int GetIterations(int level)
        {
            if (Boss(level))
            {
                return int.MaxValue;
            }

            if (level <= _iterations.Count)
            {
                return _iterations[level - 1];
            }

            if (_quests.ContainsKey(level))
            {
                return _quests[level].Level.Count;
            }

            return _randomQuest.Level.Count;
        }

        /// <summary>
        /// Flattens every iteration of a level into one list. A level missing from the asset but
        /// below the highest listed level matches neither branch and returns an empty list; with
        /// entries for 3 and 7, level 6 returns nothing.
        /// </summary>
        public List<BallCollectingElement> GetQuest(int level)
        {
            List<BallCollectingElement> balls = new List<BallCollectingElement>();

            if (_quests.ContainsKey(level))
            {
                var quest = _quests[level];

                foreach (var iteration in quest.Level)
                {
                    balls.AddRange(iteration.Iteration);
                }
                
            }
            else if (level > _quests.Keys.Max())
            {
	            foreach (var iteration in _randomQuest.Level)
	            {
		            balls.AddRange(iteration.Iteration);
	            }
            }

            return balls;
        }

        /// <summary>
        /// The iteration argument is a zero-based index into the level's iterations, but boss
        /// levels ignore it and return every iteration's types. BallType.Simple is always appended
        /// last, so a non-boss iteration holding Blue and Red yields Blue, Red, Simple.
        /// </summary>
        public List<BallType> GetBalls(int level, int iteration)
        {
            List<BallType> balls = new List<BallType>();

            if (level%5 == 0)
            {
                if (_quests.ContainsKey(level))
                {
                    var quest = _quests[level];

                    foreach (var it in quest.Level)
                    {
                        balls.AddRange(it.Iteration.Select(x => x.BallType));
                    }
                }
                else if (level > _quests.Keys.Max())
                {
                    foreach (var it in _randomQuest.Level)
                    {
                        balls.AddRange(it.Iteration.Select(x => x.BallType));
                    }
                }
            }
            else
            {
                if (_quests.ContainsKey(level))
                {
                    var quest = _quests[level];

                    balls.AddRange(quest.Level[iteration].Iteration.Select(x => x.BallType));
                }
                else if (level > _quests.Keys.Max())
                {
                    balls.AddRange(_randomQuest.Level[iteration].Iteration.Select(x => x.BallType));
                }
            }

            balls.Add(BallType.Simple);

            return balls;
        }

        public void RandomizeQuests(int level)
        {
            // Seeding with the level makes a given level rebuild the same quest each time it is
            // randomized.
            Random rand = new Random(level);

            if (!Boss(level))
            {
                // Next(0, 3) returns 0, 1 or 2, so two of the three outcomes give three iterations
                // and 0 gives four.
                var count = rand.Next(0, 3) > 0 ? 3 : 4;

                _randomQuest = new LevelDefenition()
                {
                    Level = new List<IterationDefenition>()
                    {
                        
                    }
                };

                for (int i = 0; i < count; i++)
                {
                    IterationDefenition elem = new IterationDefenition()
                    {
                        Iteration = new List<BallCollectingElement>()
                    };

                    // Three-iteration quests get 1 to 4 balls per iteration and four-iteration
                    // quests get 1 to 3, because the upper bound of Next is exclusive.
                    var additionalBalls = rand.Next(1, count == 3 ? 5 : 4);

                    for (int j = 0; j < additionalBalls; j++)
                    {
                        elem.Iteration.Add(new BallCollectingElement()
                        {
                            BallCountInOneTime = 1,
                            BallType = (BallType) rand.Next(1, 4),
                        });
                    }
                    
                    _randomQuest.Level.Add(elem);
                }
            }
            else
            {
                _randomQuest = new LevelDefenition()
                {
                    Level = new List<IterationDefenition>()
                    {

                    }
                };

                // One ball per five levels: level 5 gets one ball and level 15 gets three.
                var count = level/5;
                
                IterationDefenition elem = new IterationDefenition()
                {
                    Iteration = new List<BallCollectingElement>()
                };

                for (int i = 0; i < count; i++)
                {
                    elem.Iteration.Add(new BallCollectingElement()
                    {
                        BallCountInOneTime = 1,
                        BallType = (BallType)rand.Next(1, 4),
                    });
                }

                // With no blue ball, slot 0 turns blue. The green and red checks below do the same
                // for slots 1 and 2 when the list has that many balls.
                if (elem.Iteration.All(x => x.BallType != BallType.Blue) && elem.Iteration.Count > 0)
                {
                    elem.Iteration[0].BallType = BallType.Blue;
                }

                if (elem.Iteration.All(x => x.BallType != BallType.Green) && elem.Iteration.Count > 1)
                {
                    // A blue that only slot 1 holds moves to slot 0 first.
                    if (elem.Iteration[1].BallType == BallType.Blue && elem.Iteration.Count(x => x.BallType == BallType.Blue) == 1)
                        elem.Iteration[0].BallType = BallType.Blue;
                    elem.Iteration[1].BallType = BallType.Green;
                }

                if (elem.Iteration.All(x => x.BallType != BallType.Red) && elem.Iteration.Count > 2)
                {
                    // A blue or green that only slot 2 holds moves to its own slot first.
                    var last = elem.Iteration[2].BallType;
                    if (elem.Iteration.Count(x => x.BallType == last) == 1)
                        elem.Iteration[(int)last - 1].BallType = last;
                    elem.Iteration[2].BallType = BallType.Red;
                }

                _randomQuest.Level.Add(elem);
            }
        }

        public float GetTargetSquare(int level, int iteration)
        {
            // The target moves from the iteration's start value down to 0.2 as the level goes from
            // 0 to 12, then stays clamped. For example, iteration 2 at level 6 gives Lerp(0.5,
            // 0.2, 0.5) = 0.35. Iterations past 3, which only boss levels reach, use iteration 3's value.
            return Mathf.Lerp(_startTargetSquare[Math.Min(iteration, _startTargetSquare.Length - 1)], 0.2f, Mathf.InverseLerp(0, 12f, level));
        }

        /// <summary>
        /// Every fifth level counts as a boss level, and level 0 does too.
        /// </summary>
        public bool Boss(int level)
        {
            return level%5 == 0;
        }
    }
}

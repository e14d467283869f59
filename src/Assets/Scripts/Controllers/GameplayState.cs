/*
 * Runs one round of slicing. It builds a desk polygon from the given points, spawns a tutorial or
 * random balls, and moves the trail object with the pointer every frame. A cut happens when the
 * pointer, held down, goes into the desk and comes out again; balls in the cut-off pieces fly to
 * the quest HUD or to the boss. The round wins when the boss dies and fails when the trail hits a
 * ball or the collected order breaks the quest. Once the desk area drops below the target, it
 * either rescales for the next iteration or makes a final win/fail check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Behaviours;
using Assets.Scripts.Model;
using Assets.Scripts.Windows;
using DG.Tweening;
using AltaVik.Application;
using AltaVik.CarDrift.Application;
using AltaVik.CarDrift.Structuries;
using AltaVik.Structuries;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Controllers
{
    public class GameplayState : IGameState
    {
        private readonly IGameApplicationContext _ctx;
        private readonly List<IBall> _cachedPowerups = new List<IBall>();
        /// <summary>
        /// Width and height of the box MeshAnimationState rescales the shrunken desk into.
        /// </summary>
        private const int xBounds = 5;
        private const int yBounds = 5;
        /// <summary>
        /// Zero-based round within the level, compared with QuestManager.GetIterations to decide
        /// whether the level ends.
        /// </summary>
        private readonly int _iteration;
        private IHudWindow _hudWindow;
        private IDesk _desk;
        private IControlWindow _controlWindow;
        private ITutorialFinger _finger;
        private ITrailRenderer _trailRenderer;
        /// <summary>
        /// Position recorded just before the pointer entered the desk; it is one end of the cut
        /// line.
        /// </summary>
        private Vector2 _startSlice;
        private Vector2 _lastPosition;
        /// <summary>
        /// True when the pointer was both pushed and inside the desk on the previous frame.
        /// </summary>
        private bool _lastOverlapState;
        private ITutorialLine _line;
        private Vector3[] frustumCorners = new Vector3[4];
        /// <summary>
        /// Looping tutorial animation. It is null when no tutorial runs or after it is killed.
        /// </summary>
        private Sequence _seq;
        private readonly Multiplier _multiplier = new Multiplier(1.0f);
        private readonly float _targetSquare;

        public GameplayState(IGameApplicationContext ctx, Vector2[] points, int iteration)
        {
            _ctx = ctx;
            _iteration = iteration;

            _desk = ctx.GameFactory.CreateDesk(points);

            _controlWindow = ctx.InterfaceView.GetWindow<IControlWindow>();
            _hudWindow = ctx.InterfaceView.GetWindow<IHudWindow>();
            _finger = ctx.InterfaceView.GetWindow<ITutorialFinger>();

            var camera = _ctx.GameCamera.Camera;
            camera.CalculateFrustumCorners(new Rect(0, 0, 1, 1), camera.farClipPlane, Camera.MonoOrStereoscopicEye.Mono, frustumCorners);
            _trailRenderer = ctx.GameFactory.CreateTrailRenderer();
            _trailRenderer.Enabled = false;

            _hudWindow.Show();
            _controlWindow.Show();

            // Level 1 gets a tutorial, and so does level 3 on its first round; every other round
            // spawns balls at the desk centre.
            if (ctx.PlayerStats.Level == 1 || (ctx.PlayerStats.Level == 3 && iteration == 0))
                StartTutorial();
            else
                SpawnBalls();

            // Because Boss survives between iterations and only Reset clears it, a boss is created
            // once per run of a boss level. It is built from the quest's ball types.
            if (_ctx.QuestManager.Boss(_ctx.PlayerStats.Level) && _ctx.Boss == null)
                _ctx.Boss = _ctx.GameFactory.CreateBoss(_ctx.QuestManager.GetQuest(_ctx.PlayerStats.Level).Select(x => x.BallType).ToList());

            // In boss mode the HUD gets empty quest lists, because sliced balls fly to the boss
            // instead.
            if (_ctx.Boss != null) 
                _hudWindow.SetQuests(new List<BallCollectingElement>(), new List<BallCollectingElement>());
            else
                _hudWindow.SetQuests(_ctx.QuestManager.GetQuest(_ctx.PlayerStats.Level), _ctx.SlicedBalls);

            _targetSquare = ctx.QuestManager.GetTargetSquare(ctx.PlayerStats.Level, iteration);
            _hudWindow.SetTarget(_targetSquare);
        }

        public void FixedUpdate(TimeData timeData)
        {
        }

        public void Update(TimeData timeData)
        {
            var progress = _desk.Square;

            _multiplier.Update(timeData);

            // The tutorial is killed as soon as the desk square drops below 1.0; its OnKill hides
            // the line and the finger.
            if (_seq != null && _desk.Square < 1.0f)
            {
                _seq.Kill();
                _seq = null;
            }

            // The trail follows the pointer only while pushed. Releasing disables it, so
            // BallOverlap then returns false.
            if (_controlWindow.Pushed)
                _trailRenderer.Position = _controlWindow.PushPosition;
            _trailRenderer.Enabled = _controlWindow.Pushed;
            _hudWindow.SetData(progress);
            // A dead boss wins right away, before the area and collision checks below.
            if (_ctx.Boss != null && _ctx.Boss.Dead)
            {
                _ctx.AnalyticsService.SendCustomEvent("Win", new Dictionary<string, object> {{"Level", _ctx.PlayerStats.Level}});
                _ctx.SetNewState(new WinState(_ctx, this));
                return;
            }
            if (progress < _targetSquare)
            {
                // On the last iteration, for example _iteration 2 with 3 iterations, the level is
                // scored; any earlier iteration goes to MeshAnimationState for rescaling.
                if (_iteration >= _ctx.QuestManager.GetIterations(_ctx.PlayerStats.Level) - 1)
                    FinishLevel();
                else
                    _ctx.SetNewState(new MeshAnimationState(_ctx, _desk, this, xBounds, yBounds, _iteration));
                return;
            }

            // Reading BallOverlap sweeps the trail's latest step and plays the effect of the ball
            // it hits. Any hit fails the round.
            if (_trailRenderer.BallOverlap)
            {
                _ctx.AnalyticsService.SendCustomEvent("Fail", new Dictionary<string, object>
                {
                    {"Square", progress.ToString("F1")},
                    {"Level", _ctx.PlayerStats.Level},
                    {"BallsCount", _ctx.Balls.Count}
                });
                // Killing the tutorial first runs its OnKill, which hides the line and finger
                // before the fail state.
                if (_seq != null)
                {
                    _seq.Kill();
                    _seq = null;
                }
                _ctx.SetNewState(new FailState(_ctx, this));
                return;
            }

            // The cut starts at the previous frame's position rather than the first point inside,
            // so the cut line crosses the desk edge.
            if (!_lastOverlapState && _desk.PointOverlap(_trailRenderer.Position))
                _startSlice = _lastPosition;

            // Leaving the desk after a frame spent inside and pushed finishes a cut from
            // _startSlice to the current position.
            if (_lastOverlapState && !_desk.PointOverlap(_trailRenderer.Position))
            {
                var slice = _desk.Slice(_trailRenderer.Position, _startSlice);

                // Each polygon the slice returns is checked for balls, and the balls found in it
                // are collected as one group.
                foreach (var polygon in slice.polygons)
                {
                    FillPowerUpToDestroy(polygon, _cachedPowerups);
                    // Taken before this polygon's balls are added, so it is the HUD slot the group
                    // starts filling and the slot passed to SlicePowerupFail.
                    var index = _ctx.SlicedBalls.Count;
                    // The HUD element's screen position is turned into world space as the flight
                    // target; in boss mode the balls fly to the boss.
                    var uiPosition = _ctx.Boss == null ? _ctx.GameCamera.Camera.ScreenToWorldPoint(_hudWindow.GetQuestElement(index).transform.position) : _ctx.Boss.Position;
                    foreach (var ball in _cachedPowerups)
                    {
                        var fx = _ctx.GameFactory.PowerUpFx(ball.Position, ball.BallType);
                        // Each ball adds its own entry tagged with the group size. For example,
                        // two balls in one polygon add two entries with BallCountInOneTime 2.
                        _ctx.SlicedBalls.Add(new BallCollectingElement
                        {
                            BallCountInOneTime = _cachedPowerups.Count,
                            BallType = ball.BallType
                        });
                        fx.GetComponent<ProjectileBehaviour>().Animate(uiPosition);
                        ball.Dispose();
                        _ctx.Balls.Remove(ball);
                    }

                    // Boss levels skip quest checking entirely.
                    if (_ctx.Boss != null)
                        continue;

                    if (QuestIsBroken())
                    {
                        _ctx.SetNewState(new SlicePowerupFail(_ctx, this, index));
                        return;
                    }
                    _hudWindow.SetQuests(_ctx.QuestManager.GetQuest(_ctx.PlayerStats.Level), _ctx.SlicedBalls);
                }
            }
            // The pointer counts as inside only while pushed, so releasing it resets the
            // enter/leave tracking.
            _lastOverlapState = _desk.PointOverlap(_trailRenderer.Position) && _controlWindow.Pushed;
            _lastPosition = _trailRenderer.Position;
        }

        public void Input(string input)
        {
        }

        public void Dispose()
        {
            if (_seq != null)
                _seq.Kill();
            _desk.Dispose();
            _trailRenderer.Dispose();
            if (_line != null)
                _line.Dispose();
        }

        private void FinishLevel()
        {
            // A win needs a sequence with no mismatch and exactly as many entries as the quest.
            // For example, 2 matching entries against a 3-entry quest still fail.
            if (!QuestIsBroken() && _ctx.SlicedBalls.Count == _ctx.QuestManager.GetQuest(_ctx.PlayerStats.Level).Count)
            {
                _ctx.AnalyticsService.SendCustomEvent("Win", new Dictionary<string, object> { { "Level", _ctx.PlayerStats.Level } });
                _ctx.SetNewState(new WinState(_ctx, this));
            }
            else
            {
                _ctx.SetNewState(new FailState(_ctx, this));
            }

        }

        /// <summary>
        /// Compares sliced entries with the quest position by position. An extra entry, a different
        /// ball type or a different group size breaks it; a shorter prefix that matches is not
        /// broken.
        /// </summary>
        private bool QuestIsBroken()
        {
            var quest = _ctx.QuestManager.GetQuest(_ctx.PlayerStats.Level);
            for (int i = 0; i < _ctx.SlicedBalls.Count; i++)
            {
                var ball = _ctx.SlicedBalls[i];
                if (i >= quest.Count || ball.BallType != quest[i].BallType ||
                    ball.BallCountInOneTime != quest[i].BallCountInOneTime)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the tutorial: a line and finger sweep toward 2.5 units right, and the level's
        /// tutorial balls are created with fixed arguments.
        /// </summary>
        private void StartTutorial()
        {
            _line = _ctx.GameFactory.CreateTutorialLine();
            _line.SetActive(true);
            // On level 1 the sweep starts below the centre; on level 3 it starts to the left.
            var pos = _ctx.PlayerStats.Level == 1 ? Vector3.down * 2.5f : Vector3.left * 2.5f;
            var target = Vector3.right * 2.5f;
            var current = pos;

            _finger.Show();
            // Each pass takes 2 seconds. SetLoops(-1) repeats it until Update or Dispose kills it.
            _seq = DOTween.Sequence()
                .Append(DOTween.To(() => current, value =>
                {
                    current = value;
                    _line.SetPoints(pos, current);
                    // The finger is a UI element, so the world point is converted to screen space.
                    _finger.SetPosition(_ctx.GameCamera.Camera.WorldToScreenPoint(current));
                }, target, 2.0f))
                .SetLoops(-1)
                .SetEase(Ease.InOutCubic)
                .OnKill(() =>
                {
                    _line.SetActive(false);
                    _finger.Hide();
                });

            if (_ctx.PlayerStats.Level == 1)
                _ctx.Balls.Add(_ctx.GameFactory.CreateBall(Vector2.left, Vector2.up * 2.0f));
            if (_ctx.PlayerStats.Level == 3)
            {
                _ctx.Balls.Add(_ctx.GameFactory.CreateBall(Vector2.down, Vector2.left * 2.0f));

                var powerUps = _ctx.QuestManager.GetBalls(_ctx.PlayerStats.Level, _iteration);
                foreach (var ballType in powerUps)
                {
                    // On level 3, Simple entries in the quest balls are skipped; only special
                    // balls spawn beside the single plain ball.
                    if (ballType == BallType.Simple)
                        continue;
                    _ctx.Balls.Add(_ctx.GameFactory.CreatePowerUp(Vector2.up, Vector2.right * 2.0f, ballType));
                }
            }
        }

        private void SpawnBalls()
        {
            // Every ball starts at the desk centre with a random direction scaled to length 2.
            // Simple types become plain balls and all other types become power-ups.
            var powerUps = _ctx.QuestManager.GetBalls(_ctx.PlayerStats.Level, _iteration);
            var center = _desk.Center;
            foreach (var ballType in powerUps)
            {
                if(ballType == BallType.Simple)
                    _ctx.Balls.Add(_ctx.GameFactory.CreateBall(center, new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)).normalized*2));
                else
                    _ctx.Balls.Add(_ctx.GameFactory.CreatePowerUp(center, new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)).normalized*2, ballType));
            }
        }

        /// <summary>
        /// Fills list with the balls inside the polygon, but only if the polygon touches no
        /// edge-layer collider; a polygon touching layer 8 yields an empty list. A temporary
        /// PolygonCollider2D built from the polygon runs the overlap queries.
        /// </summary>
        private void FillPowerUpToDestroy(Polygon polygon, List<IBall> list)
        {
            list.Clear();
            const int ballLayerMask =  1 << 9;
            const int edgeLayerMask =  1 << 8;
            var temp = new GameObject();
            // The results array is sized to the ball count, which caps each query at that many
            // hits.
            var colliders = new Collider2D[_ctx.Balls.Count];

            var collider = temp.AddComponent<PolygonCollider2D>();
            collider.points = polygon.pointsList.Select(x=>x.Get()).ToArray();

            var length = Physics2D.OverlapCollider(collider, new ContactFilter2D {layerMask = edgeLayerMask, useLayerMask = true}, colliders);
            if (length == 0)
            {
                length = Physics2D.OverlapCollider(collider, new ContactFilter2D {layerMask = ballLayerMask, useLayerMask = true}, colliders);
                for (int i = 0; i < length; i++)
                {
                    // Balls are matched to hit colliders through IBall.Equals against the
                    // GameObject; hits with no matching ball are ignored.
                    var item = _ctx.Balls.FirstOrDefault(x => x.Equals(colliders[i].gameObject));
                    if(item != null)
                        list.Add(item);
                }
            }

            UnityEngine.Object.DestroyImmediate(temp); // 2D physics are only calculated in physics step, so destroyImmediate is the best solution
        }
    }
}

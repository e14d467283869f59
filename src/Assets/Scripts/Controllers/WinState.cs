/*
 * A game state that plays the level-complete sequence and then starts the next level. One
 * unscaled-time sequence slows timeScale to 0.1 over 1 s. It then restores timeScale, disposes the
 * previous state, raises the level, hides the gameplay windows and shows the win window. Two win
 * effects play half a second apart. After 3 more seconds it builds a GameplayState on a fresh 5x5
 * square desk.
 */
using Assets.Scripts.Windows;
using DG.Tweening;
using AltaVik.Application;
using AltaVik.Structuries;
using UnityEngine;

namespace Assets.Scripts.Controllers {
    public class WinState : IGameState {
        private readonly Sequence _seq;
        private readonly IWinWindow _window;

        public WinState(IGameApplicationContext ctx, IGameState prevGameState) {
            _window = ctx.InterfaceView.GetWindow<IWinWindow>();
            _seq = DOTween.Sequence()
                .Append(DOTween.To(() => Time.timeScale, value => Time.timeScale = value, 0.1f, 1f))
                .AppendCallback(() => {
                    Time.timeScale = 1;
                    prevGameState.Dispose();

                    // The level is raised before the window is filled, so SetData gets Level - 1,
                    // the level just finished; a stored level 4 becomes 5 and the window shows 4.
                    ctx.PlayerStats.Level += 1;
                    ctx.Reset();

                    ctx.InterfaceView.GetWindow<IControlWindow>().Hide();
                    ctx.InterfaceView.GetWindow<IHudWindow>().Hide();

                    var fx = ctx.GameFactory.CreateWinFx();
                    Object.Destroy(fx, 3f);

                    _window.Show();
                    _window.SetData(ctx.PlayerStats.Level - 1);
                })
                .AppendInterval(0.5f)
                .AppendCallback(() => {
                    var fx = ctx.GameFactory.CreateWinFx();
                    Object.Destroy(fx, 3f);
                }).AppendInterval(3)
                .SetUpdate(true)
                .OnComplete(() => {
                    _window.Hide();
                    ctx.SlicedBalls.Clear();
                    ctx.QuestManager.RandomizeQuests(ctx.PlayerStats.Level);
                    Vector2[] points = {
                        new Vector2(-0.5f, -0.5f) * 5,
                        new Vector2(-0.5f, 0.5f) * 5,
                        new Vector2(0.5f, 0.5f) * 5,
                        new Vector2(0.5f, -0.5f) * 5
                    };
                    ctx.SetNewState(new GameplayState(ctx, points, 0));
                });
        }

        public void FixedUpdate(TimeData timeData) {
        }

        public void Update(TimeData timeData) {
        }

        public void Input(string input) {
        }

        public void Dispose() {
        }
    }
}

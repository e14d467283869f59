/*
 * Main menu. On entry it hides the gameplay windows, disposes leftover balls, puts the time scale
 * back to 1, applies the mute setting and schedules a reminder notification. Update waits for
 * Start, plays a level intro and, when the intro ends, randomizes the level's quests and enters
 * GameplayState with a 5 by 5 square desk centred on the origin. A press during the intro skips
 * it, and the audio toggle works at any time outside the intro.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Model;
using Assets.Scripts.Windows;
using DG.Tweening;
using AltaVik.Application;
using AltaVik.Structuries;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class MenuState : IGameState
    {
        private readonly IGameApplicationContext _ctx;
        private IMainMenuWindow _mainMenuWindow;
        private IControlWindow _controlWindow;
        private bool _animate;
        private Sequence _seq;

        public MenuState(IGameApplicationContext ctx)
        {
            _ctx = ctx;
            _ctx.GameCamera.SetAudio(!ctx.PlayerStats.Mute);

            _ctx.InterfaceView.GetWindow<IControlWindow>().Hide();
            _ctx.InterfaceView.GetWindow<IHudWindow>().Hide();

            foreach (var ball in _ctx.Balls)
            {
                ball.Dispose();
            }

            _ctx.Balls.Clear();

            // FailState leaves the time scale at 0.1, so it is put back here.
            Time.timeScale = 1;

            _mainMenuWindow = ctx.InterfaceView.GetWindow<IMainMenuWindow>();
            _controlWindow = ctx.InterfaceView.GetWindow<IControlWindow>();
            _mainMenuWindow.Show();
            _mainMenuWindow.SetData(_ctx.PlayerStats.Mute);

            // Pending notifications are cancelled before a single reminder is scheduled one day
            // ahead, so reopening the menu does not stack them.
            ctx.NotificationManager.CancelAll();
            Debug.Log("NotificationIsActive " + ctx.GameConfig.NotificationIsActive);
            if (ctx.GameConfig.NotificationIsActive)
                ctx.NotificationManager.SendWithAppIcon(DateTime.UtcNow.AddDays(1) - DateTime.UtcNow, "Slice master", "Can you slice more than yesterday? Let's see! ;)", Color.white);
        }

        public void Dispose()
        {
        }

        public void FixedUpdate(TimeData timeData)
        {
        }

        public void Update(TimeData timeData)
        {
            // While the intro plays, a press calls Kill(true), which completes the sequence and
            // runs OnKill, entering gameplay at once.
            if (_animate)
            {
                if (_controlWindow.Pushed)
                {
                    _seq.Kill(true);
                    _mainMenuWindow.CompleteAnimation();
                }
                return;
            }

            if (_mainMenuWindow.Start)
            {
                _animate = true;

                _controlWindow.Show();

                _ctx.AnalyticsService.SendCustomEvent("Start", new Dictionary<string, object> { { "Level", _ctx.PlayerStats.Level } });
                _seq = DOTween.Sequence()
                    .AppendCallback(() => _mainMenuWindow.Animate(_ctx.PlayerStats.Level % 5 == 0 ? "Boss!" : _ctx.PlayerStats.Level.ToString()))
                    .AppendInterval(1.5f)
                    .OnKill(() =>
                    {
                        _mainMenuWindow.Hide();
                        _ctx.QuestManager.RandomizeQuests(_ctx.PlayerStats.Level);
                        _ctx.SetNewState(new GameplayState(_ctx, new[]
                        {
                            new Vector2(-.5f, -.5f) * 5.0f,
                            new Vector2(-.5f, .5f) * 5.0f,
                            new Vector2(.5f, .5f) * 5.0f,
                            new Vector2(.5f, -.5f) * 5.0f
                        }, 0));
                    });
            }

            if (_mainMenuWindow.SwitchAudio)
            {
                _ctx.PlayerStats.Mute = !_ctx.PlayerStats.Mute;
                _ctx.GameCamera.SetAudio(!_ctx.PlayerStats.Mute);
                _mainMenuWindow.SetData(_ctx.PlayerStats.Mute);
            }
        }

        public void Input(string input)
        {
        }
    }
}

/*
 * Drives the match HUD: a progress bar, a moving target marker, and a glow that pulses while
 * progress is near or under the target. It also fills the quest slots with their colours,
 * collected effects and mistake marks. SetTarget stores the target that SetData compares progress
 * against.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Model;
using Assets.Scripts.Widgets;
using AltaVik.CarDrift.View.UI;
using DG.Tweening;
using AltaVik.Provider;
using AltaVik.View;
using UnityEngine;

namespace Assets.Scripts.Windows
{
    public class HudWindow : BaseWindow<HudWidget>, IHudWindow
    {
        private Tweener _tween;
        private Tweener _glowTween;

        private float _target;

        private float _endValue;

        public HudWindow(IPrefabProvider prefabProvider) : base(prefabProvider, "HudWindow")
        {
        }

        public override void Initialize(Transform root)
        {
            base.Initialize(root);

            Hide();
        }

        public void SetData(float progress)
        {
            // Changes smaller than 0.0001 return early, so calling this every frame does not
            // restart the fill tween. Because _endValue starts at 0, a first call with 0 does
            // nothing.
            if (Math.Abs(_endValue - progress) < 0.0001f)
            {
                return;
            }

            _endValue = progress;

            Widget.ProgressBar.DOFillAmount(progress, 0.1f);

            // The glow pulses while progress is below target plus 0.1. With a target of 0.5,
            // progress 0.55 starts it and 0.6 stops it. OnKill clears the field so a later call
            // can start the glow again.
            if (progress < _target + 0.1f && _glowTween == null)
            {
                _glowTween = Widget.Glow.DOFade(0.7f, 0.5f).SetLoops(-1, LoopType.Yoyo).OnKill(() =>
                {
                    _glowTween = null;
                });
            }
            else if (progress >= _target + 0.1f && _glowTween != null)
            {
                // Rewinding first returns the glow's alpha to its starting value before the tween
                // is killed.
                _glowTween.Rewind();
                _glowTween.Kill();
            }
        }

        public void SetTarget(float target)
        {
            if (Math.Abs(target - _target) < 0.0001f)
            {
                return;
            }

            if (_tween != null)
            {
                // Killing with complete set to true snaps the marker to the previous end position
                // before the new tween starts.
                _tween.Kill(true);
            }

            _target = target;

            // The target is a fraction of the track width: a width of 400 and a target of 0.35
            // place the marker at x 140.
            _tween = Widget.Target.DOAnchorPosX(Mathf.Lerp(0, Widget.TargetParent.sizeDelta.x, target), 1f);
        }

        public void SetQuests(List<BallCollectingElement> quest, List<BallCollectingElement> collected)
        {
            for (int i = 0; i < Widget.Quests.Length; i++)
            {
                Widget.Quests[i].Cancel.SetActive(false);
                var element = Widget.Quests[i];
                
                element.gameObject.SetActive(i < quest.Count);

                if (i < quest.Count)
                {
                    var color = quest[i].BallType == BallType.Blue ? Widget.Blue : quest[i].BallType == BallType.Green ? Widget.Green : Widget.Red;

                    element.Back.color = color;
                    element.Front.color = color;

                    // Slots below collected.Count count as collected, so collection fills the
                    // slots in quest order.
                    Widget.Quests[i].ParticleSystem.gameObject.SetActive(collected.Count > i);

                    if (collected.Count > i)
                    {
                        var gradient = quest[i].BallType == BallType.Blue ? Widget.BlueGradient : quest[i].BallType == BallType.Green ? Widget.GreenGradient : Widget.RedGradient;

                        // The particle module and its MinMaxGradient are structs, so the gradient
                        // is written into a copy that is then assigned back.
                        var bm = element.ParticleSystem.colorOverLifetime;
                        var minMaxGradient = bm.color;
                        minMaxGradient.gradient = gradient;
                        bm.color = minMaxGradient;
                    }
                }
            }
        }

        public GameObject GetQuestElement(int index)
        {
            index = Mathf.Clamp(index, 0, Widget.Quests.Length - 1);

            return Widget.Quests[index].gameObject;
        }

        public void SetMistake(int index)
        {
            Widget.Quests[index].Cancel.SetActive(true);
        }
    }
}

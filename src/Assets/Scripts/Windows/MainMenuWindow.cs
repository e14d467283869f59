/*
 * Reads the main menu buttons, shows the current audio icon, and plays a level-start animation.
 * CompleteAnimation jumps that animation to its end and needs Animate to have run first.
 */
using Assets.Scripts.Widgets;
using AltaVik.CarDrift.View.UI;
using UnityEngine;
using DG.Tweening;
using AltaVik.Provider;
using AltaVik.View;

namespace Assets.Scripts.Windows
{
    public class MainMenuWindow : BaseWindow<MainMenuWidget>, IMainMenuWindow
    {
        private Sequence _seq;

        public MainMenuWindow(IPrefabProvider prefabProvider) : base(prefabProvider, "MainMenuWindow")
        {
        }

        public bool Start
        {
            get { return Widget.Start.Pushed; }
        }

        public bool SwitchAudio
        {
            get { return Widget.SwitchAudio.Pushed; }
        }

        public void SetData(bool mute)
        {
            // Exactly one of the two icons ends up active.
            Widget.Mute.SetActive(mute);
            Widget.Sound.SetActive(!mute);
        }

        public void Animate(string val)
        {
            Widget.Level.text = val;

            // Joins in the first group all start at time 0. Appending the slicer flash opens a
            // second group at 0.5 s, which the later Joins share. That group ends at 0.85 s (the
            // Fx tween's 0.05 delay plus two 0.15 loops), so with the 1 s hold the whole sequence
            // runs 1.85 s.
            _seq = DOTween.Sequence();
            
            foreach (var image in Widget.ImagesToFade)
            {
                _seq.Join(image.DOFade(0, 0.5f));
            }

            var slicerImage = Widget.Slicer.GetComponent<UnityEngine.UI.Graphic>();

            _seq.Join(Widget.Root.DORotate(new Vector3(0, 0, 360), 0.5f, RotateMode.FastBeyond360))
                .Join(Widget.Slicer.DOLocalMove(new Vector3(-152f, -152f), 0.2f))
                    .Append(slicerImage.DOFade(1, 0.1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutCubic))
                .Join(Widget.Fx.DOSizeDelta(new Vector3(1000, 200), 0.15f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InCubic).SetDelay(0.05f))
                .Join(Widget.Left.DOLocalMove(new Vector3(-40, 40), 0.2f).SetDelay(0.05f))
                .Join(Widget.Right.DOLocalMove(new Vector3(40, -40), 0.2f).SetDelay(0.05f))
                .Join(Widget.Level.DOFade(1, 0.2f).SetDelay(0.1f))
                .AppendInterval(1f)
                .OnComplete(() =>
                {

                    // Rewinding on completion puts every tweened value back at its start, ready
                    // for the next run.
                    _seq.Rewind();
                });
        }

        public void CompleteAnimation()
        {
            _seq.Complete();
        }
    }
}

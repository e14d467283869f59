/*
 * Plays the win screen animation for a finished level: a 1.5 s pause, pieces closing in over the
 * old level number, then a spin that swaps the label to the next level, followed by the slicer
 * flash and reveal. Skip jumps the running sequence to its end and needs SetData to have run
 * first.
 */
using Assets.Scripts.Widgets;
using AltaVik.CarDrift.View.UI;
using DG.Tweening;
using AltaVik.Provider;
using AltaVik.View;
using AltaVik.View.UI;
using UnityEngine;
using UnityEngine.UI;
using Graphic = UnityEngine.UI.Graphic;

namespace Assets.Scripts.Windows
{
    public class WinWindow : BaseWindow<WinWidget>, IWinWindow
    {
        private Sequence _seq;

        public WinWindow(IPrefabProvider prefabProvider) : base(prefabProvider, "WinWindow")
        {
        }

        public override void Initialize(Transform root)
        {
            base.Initialize(root);

            Hide();
        }

        public bool SkipPushed
        {
            get { return Widget.Skip.Pushed; }
        }

        public void SetData(int level)
        {
            // The label starts at the finished level, and the callback below swaps it partway
            // through the animation.
            Widget.Level.text = level.ToString();

            var slicerImage = Widget.Slicer.GetComponent<Graphic>();

            _seq = DOTween.Sequence();

            _seq.AppendInterval(1.5f);

            foreach (var image in Widget.ImagesToFade)
            {
                _seq.Join(image.DOFade(1, 0.5f));
            }

            _seq.Append(Widget.Left.DOLocalMove(new Vector3(0, 0), 0.2f))
                .Join(Widget.Right.DOLocalMove(new Vector3(0, 0), 0.2f))
                .Join(Widget.Level.DOFade(0, 0.2f))
                .Append(Widget.Root.DORotate(new Vector3(0, 0, 360), 0.5f, RotateMode.FastBeyond360))
                .AppendCallback(() =>
                {
                    // Every fifth level is a boss level, as in QuestManager.Boss: after level 4
                    // the label reads Boss!, and after level 6 it reads 7.
                    Widget.Level.text = ((level + 1)%5 == 0) ? "Boss!" : (level + 1).ToString();
                })
                .Join(Widget.Slicer.DOLocalMove(new Vector3(-152f, -152f), 0.2f))
                    .Append(slicerImage.DOFade(1, 0.1f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutCubic))
                .Join(Widget.Fx.DOSizeDelta(new Vector3(1000, 200), 0.15f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InCubic).SetDelay(0.05f))
                .Join(Widget.Left.DOLocalMove(new Vector3(-40, 40), 0.2f).SetDelay(0.05f))
                .Join(Widget.Right.DOLocalMove(new Vector3(40, -40), 0.2f).SetDelay(0.05f))
                .Join(Widget.Level.DOFade(1, 0.2f).SetDelay(0.1f))
                .AppendInterval(1f)
                .OnComplete(() =>
                {

                    // Rewinding on completion returns the tweened pieces to their starting state.
                    _seq.Rewind();
                });
        }

        public void Skip()
        {
            _seq.Complete();
        }
    }
}

/*
 * A game state that plays a failure animation for one quest element and then sends the game back
 * to the menu. Its constructor starts a DOTween sequence on unscaled time that waits 1.5 s, marks
 * the element as a mistake, then slows Time.timeScale to 0.1 over 0.5 s while punching the element
 * sideways. When the sequence is killed, which DOTween also does after it completes by default,
 * Restart resets the context, disposes the previous state and switches to a new MenuState.
 */
using Assets.Scripts.Windows;
using DG.Tweening;
using AltaVik.Application;
using AltaVik.Structuries;
using UnityEngine;

namespace Assets.Scripts.Controllers {
    public class SlicePowerupFail : IGameState {
        public SlicePowerupFail(IGameApplicationContext ctx, IGameState prevState, int indexQuestElement) {
            var questParent = ctx.InterfaceView.GetWindow<IHudWindow>().GetQuestElement(indexQuestElement);
            DOTween.Sequence()
                .AppendInterval(1.5f)
                .AppendCallback(() => ctx.InterfaceView.GetWindow<IHudWindow>().SetMistake(indexQuestElement))
                .Append(DOTween.To(() => Time.timeScale, value => Time.timeScale = value, 0.1f, 0.5f))
                .Join(questParent.GetComponent<RectTransform>().DOPunchAnchorPos(Vector2.right * 20, 0.5f, 20, 1).SetUpdate(true))
                .SetUpdate(true)
                .SetEase(Ease.OutCubic)
                .OnKill(() => { Restart(prevState, ctx); });
        }

        public void Dispose() {
        }

        public void FixedUpdate(TimeData timeData) {
        }

        public void Update(TimeData timeData) {
        }

        public void Input(string input) {
        }

        private void Restart(IGameState prevState, IGameApplicationContext ctx) {
            ctx.Reset();
            prevState.Dispose();
            ctx.SetNewState(new MenuState(ctx));
        }
    }
}

/*
 * Game-over state: it slows the time scale to 0.1 over one second, then resets the context,
 * disposes the previous state and returns to the menu.
 */
using DG.Tweening;
using AltaVik.Application;
using AltaVik.Structuries;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class FailState : IGameState
    {
        public FailState(IGameApplicationContext ctx, IGameState prevState)
        {
            // SetUpdate(true) runs the tween on unscaled time, so the falling timeScale does not
            // stretch its own duration. OnKill also fires when the tween completes.
            DOTween.To(() => Time.timeScale, value => Time.timeScale = value, 0.1f, 1f)
                .SetUpdate(true)
                .SetEase(Ease.OutCubic)
                .OnKill(() => {
                    Restart(prevState, ctx);
                });
        }

        public void Dispose()
        {
        }

        public void FixedUpdate(TimeData timeData)
        {
        }

        public void Update(TimeData timeData)
        {
        }

        public void Input(string input)
        {
        }

        private void Restart(IGameState prevState, IGameApplicationContext ctx)
        {

            ctx.Reset();
            prevState.Dispose();
            ctx.SetNewState(new MenuState(ctx));
        }
    }
}

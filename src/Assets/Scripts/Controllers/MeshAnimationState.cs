/*
 * Moves from one iteration to the next. It scales the shrunken desk's points about their bounds
 * centre so the shape fits the xBounds by yBounds box, and tweens the desk's position, scale and
 * HUD progress over one second. Then it disposes the previous state and starts GameplayState with
 * the rescaled points and the next iteration.
 */
using System.Collections.Generic;
using Assets.Scripts.Model;
using Assets.Scripts.Windows;
using DG.Tweening;
using AltaVik.Application;
using AltaVik.Structuries;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class MeshAnimationState : IGameState
    {
        public MeshAnimationState(IGameApplicationContext ctx, IDesk desk, IGameState prevState, int xBounds,
            int yBounds, int iteration)
        {
            var hud = ctx.InterfaceView.GetWindow<IHudWindow>();
            var points = new List<Vector2>();
            var bounds = desk.Bounds;
            // InverseLerp gives each side's fraction of the box, clamped to 0–1.
            var horizontal = Mathf.InverseLerp(0, xBounds, bounds.size.x);
            var vertical = Mathf.InverseLerp(0, yBounds, bounds.size.y);
            // The larger fraction's axis fills its box side, and both axes then share that factor.
            // For example, bounds of 2 by 1 in a 5 by 5 box give fractions 0.4 and 0.2, so scaleX
            // = 5/2 = 2.5 and scaleY = (1*5/2)/1 = 2.5.
            var scaleX = (horizontal > vertical ? xBounds : bounds.size.x * yBounds / bounds.size.y) / bounds.size.x;
            var scaleY = (vertical > horizontal ? yBounds : bounds.size.y * xBounds / bounds.size.x) / bounds.size.y;
            var pointBuffer = desk.Points;
            // move all vectors to vector with scale and translation like in matrix3x3. 
            for (int i = 0; i < pointBuffer.Count; i++)
            {
                var newVector2 = pointBuffer[i] - new Vector2(bounds.center.x, bounds.center.y);
                newVector2.x *= scaleX;
                newVector2.y *= scaleY;

                points.Add(newVector2);
            }

            // The offset that moves the bounds centre to the origin, scaled like the points, so
            // the animated desk ends where the new points lie.
            var trans = Vector3.zero - bounds.center;
            trans.x *= scaleX;
            trans.y *= scaleY;

            var seq = DOTween.Sequence();
            var progress = desk.Square;

            seq.Append(DOTween.To(() => desk.Position, value => desk.Position = value, trans, 1.0f))
                .Join(DOTween.To(() => desk.Scale, value => desk.Scale = value, new Vector3(scaleX, scaleY, 1), 1.0f))
                .Join(DOTween.To(() => progress, value =>
                    {
                        progress = value;
                        hud.SetData(progress);
                    }, 1f, 1.0f))
                .OnKill(() =>
                {
                    prevState.Dispose();
                    // iteration += 1 increments the captured argument, so the new GameplayState
                    // gets the next iteration.
                    Restart(ctx, points.ToArray(), iteration += 1);
                });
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

        public void Dispose()
        {
        }

        private void Restart(IGameApplicationContext ctx, Vector2[] points, int iteration)
        {
            ctx.SetNewState(new GameplayState(ctx, points, iteration));
        }
    }
}

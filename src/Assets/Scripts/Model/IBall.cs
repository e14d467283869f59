/*
 * Disposable ball with a type, a settable 2D position, an impulse setter and a point-overlap test,
 * and it can be compared for equality with a Unity GameObject.
 */
using System;

namespace Assets.Scripts.Model
{
    public interface IBall : IDisposable, IEquatable<UnityEngine.GameObject>
    {
        BallType BallType { get; }
        UnityEngine.Vector2 Position { get; set; }
        void SetImpulse(UnityEngine.Vector2 vector);
        bool Overlaped(UnityEngine.Vector2 pos);
    }
}

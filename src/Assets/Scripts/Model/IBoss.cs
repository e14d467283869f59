/*
 * Disposable boss exposing a dead flag and a 3D position.
 */
using System;

namespace Assets.Scripts.Model
{
    public interface IBoss : IDisposable
    {
        bool Dead { get; }
        UnityEngine.Vector3 Position { get; }
    }
}

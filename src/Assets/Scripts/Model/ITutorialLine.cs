/*
 * Disposable tutorial line that can be toggled and given 3D start and end points.
 */
using System;

namespace Assets.Scripts.Model
{
    public interface ITutorialLine : IDisposable
    {
        void SetActive(bool val);
        void SetPoints(UnityEngine.Vector3 start, UnityEngine.Vector3 end);
    }
}

/*
 * Tutorial window whose position is set from a 2D point.
 */
using AltaVik.View;
using UnityEngine;

namespace Assets.Scripts.Windows
{
    public interface ITutorialFinger : IWindow
    {
        void SetPosition(Vector2 pos);
    }
}

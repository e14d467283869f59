/*
 * Window reporting whether it is pushed and the 2D push position.
 */
using AltaVik.View;
using UnityEngine;

namespace Assets.Scripts.Windows
{
    public interface IControlWindow : IWindow
    {
        Vector2 PushPosition { get; }
        bool Pushed { get; }
    }
}

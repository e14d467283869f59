/*
 * Window contract taking a root Transform in Initialize, with Show and Hide.
 */
using UnityEngine;

namespace AltaVik.View
{
    public interface IWindow
    {
        void Initialize(Transform root);
        void Show();
        void Hide();
    }
}

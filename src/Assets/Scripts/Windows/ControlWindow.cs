/*
 * Exposes the move control's pressed state and its press position converted into world space.
 */
using Assets.Scripts.Widgets;
using AltaVik.CarDrift.View.UI;
using AltaVik.Behaviours;
using AltaVik.Provider;
using AltaVik.View;
using UnityEngine;

namespace Assets.Scripts.Windows
{
    public class ControlWindow : BaseWindow<ControlWidget>, IControlWindow
    {
        private readonly ICamera _camera;

        public ControlWindow(IPrefabProvider prefabProvider, ICamera camera) : base(prefabProvider, "ControlWindow")
        {
            _camera = camera;
        }

        public Vector2 PushPosition
        {
            // The button position is in screen pixels, so the camera maps it into world
            // coordinates.
            get { return _camera.Camera.ScreenToWorldPoint(Widget.MoveControlButton.Position); }
        }

        public bool Pushed
        {
            get { return Widget.MoveControlButton.Pushed; }
        } 

        public override void Initialize(Transform root)
        {
            base.Initialize(root);

            // The window starts hidden once the base class has set it up.
            Hide();
        }
    }
}

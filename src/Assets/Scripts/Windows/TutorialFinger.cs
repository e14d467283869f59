/*
 * Shows a tutorial finger window that stays hidden after setup and that SetPosition moves to a
 * given point.
 */
using Assets.Scripts.Widgets;
using AltaVik.CarDrift.View.UI;
using AltaVik.Provider;
using AltaVik.View;
using UnityEngine;

namespace Assets.Scripts.Windows
{
    public class TutorialFinger : BaseWindow<TutorialFingerWidget>, ITutorialFinger
    {
        public TutorialFinger(IPrefabProvider prefabProvider) : base(prefabProvider, "TutorialFinger")
        {
        }

        public void SetPosition(Vector2 pos)
        {
            // The point is applied as the root's world position, not as an anchored position.
            Widget.RootRectTransform.position = pos;
        }

        public override void Initialize(Transform root)
        {
            base.Initialize(root);

            Hide();
        }
    }
}

/*
 * Holds the on-screen move button that ControlWindow reads for its position and pressed state.
 */
using AltaVik.View.UI;
using UnityEngine;

namespace Assets.Scripts.Widgets
{
    public class ControlWidget : MonoBehaviour
    {
        public MoveControlButton MoveControlButton;
    }
}

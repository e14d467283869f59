/*
 * Inspector references for the win screen pieces that WinWindow animates, plus the level label and
 * a skip button.
 */
using AltaVik.View.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Widgets
{
    public class WinWidget : MonoBehaviour
    {
        public RectTransform Root;
        public RectTransform Left;
        public RectTransform Right;
        public RectTransform Slicer;
        public RectTransform Fx;
        public Text Level;
        public Graphic[] ImagesToFade;

        public ClickControllButton Skip;
    }
}

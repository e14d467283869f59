/*
 * References for the tutorial finger image and the root that TutorialFinger positions.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Widgets
{
    public class TutorialFingerWidget : MonoBehaviour
    {
        public RectTransform RootRectTransform;

        public Image Finger;
    }
}

/*
 * Inspector references for the match HUD: colour tints and particle gradients for each ball
 * colour, the progress bar, the target marker and its track, a glow image, and the quest slots
 * that HudWindow fills.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Widgets
{
    /// <summary>
    /// Отображаем худ для матча.
    /// </summary>
    public class HudWidget : MonoBehaviour
    {
        public Color Blue;
        public Color Red;
        public Color Green;

        public Gradient BlueGradient;
        public Gradient RedGradient;
        public Gradient GreenGradient;

        public Image ProgressBar;

        public RectTransform TargetParent;
        public RectTransform Target;

        public Image Glow;

        public UiQuestElement[] Quests;
    }
}

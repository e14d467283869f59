/*
 * Inspector references for the main menu: the start and audio buttons, the pieces MainMenuWindow
 * animates when a level starts, and the sound and mute icons that show the audio state.
 */
using AltaVik.View.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Widgets
{
    /// <summary>
    /// Главное меню.
    /// </summary>
    public class MainMenuWidget : MonoBehaviour
    {
        public ClickControllButton Start;
        public ClickControllButton SwitchAudio;

        public RectTransform Root;
        public RectTransform Left;
        public RectTransform Right;
        public RectTransform Slicer;
        public RectTransform Fx;
        public Text Level;
        public Graphic[] ImagesToFade;

        public GameObject Sound;
        public GameObject Mute;
    }
}

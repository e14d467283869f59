/*
 * Main menu window: Animate takes a string, CompleteAnimation has no arguments, Start and
 * SwitchAudio are flags, and SetData takes the mute state.
 */
using AltaVik.View;

namespace Assets.Scripts.Windows
{
    public interface IMainMenuWindow : IWindow
    {
        void Animate(string val);

        bool Start { get; }

        void CompleteAnimation();
        bool SwitchAudio { get; }


        void SetData(bool mute);
    }
}

/*
 * Win window given a level number, with a skip flag and a Skip method.
 */
using AltaVik.View;

namespace Assets.Scripts.Windows
{
    public interface IWinWindow : IWindow
    {
        bool SkipPushed { get; }

        void SetData(int level);
        void Skip();
    }
}

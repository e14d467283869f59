/*
 * Base control button contract that reports only whether it is pushed.
 */
namespace AltaVik.View.UI
{
    public interface IControllButton
    {
        bool Pushed { get; }
    }
}

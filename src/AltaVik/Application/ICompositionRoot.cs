namespace AltaVik.Application
{
    /// <summary>
    /// Builds the game's object graph; the Launcher keeps it for the lifetime of its scene object.
    /// </summary>
    public interface ICompositionRoot
    {
    }
}

/*
 * Declares one lookup: the localized text for a key.
 */
namespace AltaVik.Localization
{
    public interface ILocalizationProvider
    {
        string GetLocalized(string key);
    }
}

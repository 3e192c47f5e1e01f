/*
 * Contract that looks up a Language object for a locale string.
 */
namespace GarmeFen.Core.Localization
{
    public interface ILanguageProvider
    {
        Language GetLanguage(string locale);
    }
}

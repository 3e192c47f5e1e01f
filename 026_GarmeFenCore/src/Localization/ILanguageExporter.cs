/*
 * Contract that produces LanguageData through a single Export call.
 */
namespace GarmeFen.Core.Localization
{
    public interface ILanguageExporter
    {
        LanguageData Export();
    }
}

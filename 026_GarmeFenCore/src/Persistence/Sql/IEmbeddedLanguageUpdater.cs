/*
 * Contract for a single step that refreshes embedded language translations.
 */
namespace GarmeFen.Core.Persistence.Sql
{
    public interface IEmbeddedLanguageUpdater
    {
        void UpdateEmbeddedLanguages();
    }
}

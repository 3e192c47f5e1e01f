/*
 * Reads a language for a locale through the persistence manager. A SqlException is turned into
 * null, so callers see a database failure the same way as a missing language.
 */
using System.Data.SqlClient;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Localization
{
    public class PersistenceLanguageProvider : ILanguageProvider
    {
        private readonly IPersistenceManager _persistenceManager;

        public PersistenceLanguageProvider(IPersistenceManager manager)
        {
            _persistenceManager = manager;
        }

        public Language GetLanguage(string locale)
        {
            try
            {
                return _persistenceManager.GetLanguage(locale);
            }
            catch (SqlException)
            {
                return null;
            }
        }
    }
}

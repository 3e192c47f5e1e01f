/*
 * Turns domain table and field names into database names by swapping each invalid identifier
 * character for an underscore. Both public methods send their text through one private helper and
 * wrap the result in the matching database name type.
 */
using Pelvazo.DataSource.DynamicsNav.Api.Metadata;
using Pelvazo.Text;

namespace Pelvazo.DataSource.DynamicsNav.Api
{
    public class DynamicsNavDatabaseNameGenerator : IDynamicsNavDatabaseNameGenerator
    {
        public DatabaseTableName ToDatabaseTableName(DomainTableName tableName, DynamicsNavInvalidIdentifierCharacters invalidCharacters)
            => new DatabaseTableName(ToDatabaseName((string)tableName, invalidCharacters));

        public DatabaseFieldName ToDatabaseFieldName(DomainFieldName fieldName, DynamicsNavInvalidIdentifierCharacters invalidCharacters)
            => new DatabaseFieldName(ToDatabaseName((string)fieldName, invalidCharacters));

        /// <summary>
        /// A null invalidCharacters throws at GetChars before any replacement is attempted.
        /// </summary>
        private static string ToDatabaseName(string domainName, DynamicsNavInvalidIdentifierCharacters invalidCharacters)
            => domainName.Replace(invalidCharacters.GetChars(), '_');
    }
}

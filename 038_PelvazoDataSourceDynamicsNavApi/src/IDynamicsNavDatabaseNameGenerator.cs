using Pelvazo.DataSource.DynamicsNav.Api.Metadata;

namespace Pelvazo.DataSource.DynamicsNav.Api
{
    /// <summary>
    /// Turns domain names into database names; callers pass the database's own invalid character
    /// set.
    /// </summary>
    public interface IDynamicsNavDatabaseNameGenerator
    {
        DatabaseTableName ToDatabaseTableName(DomainTableName tableName, DynamicsNavInvalidIdentifierCharacters invalidCharacters);

        DatabaseFieldName ToDatabaseFieldName(DomainFieldName fieldName, DynamicsNavInvalidIdentifierCharacters invalidCharacters);
    }
}

/*
 * Maps between a domain column name plus a dimension number and a database column name, in both
 * directions.
 */
namespace Pelvazo.DataSource.SageX3.Api
{
    public interface ISageX3SourceColumnNameGenerator
    {
        DatabaseColumnName GetSourceColumnName(DomainColumnName domainColumnName, uint dimensionNumber = 0);

        int? GetDimensionNumber(DatabaseColumnName databaseColumnName);
        
        DomainColumnName GetDomainColumnName(DatabaseColumnName databaseColumnName);
    }
}

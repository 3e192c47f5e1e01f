/*
 * Maps domain column names to database column names by passing the text through unchanged, so
 * "Dimension" stays "Dimension". The dimension number is ignored, and both reverse lookups throw
 * NotImplementedException.
 */
using System;
using Pelvazo.Primitives;

namespace Pelvazo.DataSource.SageX3.Api;

public class DataHubTrainingSourceColumnNameGenerator : ISageX3SourceColumnNameGenerator
{
    public DatabaseColumnName GetSourceColumnName(DomainColumnName domainColumnName, uint dimensionNumber = 0)
    {
        return new ((string)domainColumnName);
    }

    public int? GetDimensionNumber(DatabaseColumnName databaseColumnName)
    {
        throw new NotImplementedException();
    }

    public DomainColumnName GetDomainColumnName(DatabaseColumnName databaseColumnName)
    {
        throw new NotImplementedException();
    }
}

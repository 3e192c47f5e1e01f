/*
 * Builds the database name and the display name of a dimension column from a dimension's code and
 * name. It is registered as a single shared instance under its interface.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions.DimensionLookupPipeline;

using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;

[SingleInstance(As: [typeof(IDynamicsNavDimensionColumnNameResolver)])]
public class DynamicsNavDimensionColumnNameResolver : IDynamicsNavDimensionColumnNameResolver
{
    public DatabaseName GetDatabaseName(IDynamicsNavDimension dimension)
    {
        // For example, code DEPT gives the database name Pelvazo_Dim_DEPT.
        return new($"Pelvazo_Dim_{dimension.Code}");
    }

    public DisplayName GetDisplayName(IDynamicsNavDimension dimension)
    {
        // For example, the name Department gives the display name "Dimension Department".
        return new($"Dimension {dimension.Name}");
    }
}

/*
 * Resolves two names for a dimension's column, a DisplayName and a DatabaseName, through separate
 * methods that take the same dimension.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions.DimensionLookupPipeline;

using ObmeDor.Core.DomainModel;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;

public interface IDynamicsNavDimensionColumnNameResolver
{
	DisplayName  GetDisplayName (IDynamicsNavDimension dimension);
	DatabaseName GetDatabaseName(IDynamicsNavDimension dimension);
}

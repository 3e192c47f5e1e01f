/*
 * Builds a SQL statement string from key names and dimensions, both passed as plain sequences
 * rather than lists.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

using System.Collections.Generic;

using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;

public interface IDynamicsNavDimensionPivotSqlStatementBuilder
{
	string Build(IEnumerable<string> keys, IEnumerable<IDynamicsNavDimension> dimensions);
}

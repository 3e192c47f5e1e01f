/*
 * Builds the single condition used for incremental loads. The configured timestamp column is
 * compared against the stored incremental timestamp, which is placed as a literal value, using the
 * operator mapped from the configured comparison setting. The class is registered as one shared
 * instance for its interface.
 */
using System;
using Autofac.AttributeExtensions;
using Autofac.Features.Indexed;
using NodaTime;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = [typeof(IDataSourceTimestampFilterClauseProvider)])]
    public class DataSourceTimestampFilterClauseProvider : IDataSourceTimestampFilterClauseProvider
    {
        public LoaderClause GenerateSourceFilterClause(
            IncrementalLoadTimestampColumnSettings timestampColumnSettings,
            IncrementalTimestamp incrementalTimestamp)
        {
            // Each call gets a new Guid, so clauses built on separate calls never share an
            // identifier.
            return new LoaderClause(Guid.NewGuid())
            {
                ColumnName = timestampColumnSettings.ColumnName,
                Operator = timestampColumnSettings.ComparisonOperator.GetOperatorType(),
                ValueExpression = new LiteralLoaderClauseExpression(incrementalTimestamp.Value)
            };
        }
    }
}

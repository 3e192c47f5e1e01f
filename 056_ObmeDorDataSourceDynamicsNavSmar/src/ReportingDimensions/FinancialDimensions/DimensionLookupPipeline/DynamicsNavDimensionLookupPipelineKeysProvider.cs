/*
 * Returns the warehouse key columns of a pipeline's schema, ordered by column id, as the keys of a
 * dimension lookup pipeline. The dimension code column is left out of these keys.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions.DimensionLookupPipeline;

using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using Pelvazo.DataSource.DynamicsNav.Api;

[SingleInstance(As: [typeof(IDynamicsNavDimensionLookupPipelineKeysProvider)])]
public class DynamicsNavDimensionLookupPipelineKeysProvider : IDynamicsNavDimensionLookupPipelineKeysProvider
{
    public IEnumerable<IColumn> Get(IPipeline pipeline)
    {
        var schema = pipeline.Schema;

        return pipeline.WarehouseKeyColumns(schema)
            .Where(c => !ExcludedKeyIds.Contains(c.Id))
            .OrderBy(c => c.Id)
            .ToArray();
    }

    /// <summary>
    /// The property builds a new one-element collection on each access, so the filter tests every
    /// key column against just the dimension code id.
    /// </summary>
    private static IEnumerable<ColumnId> ExcludedKeyIds => [new(DynamicsNavSchema.DimensionColumns.DimensionCode)];
}

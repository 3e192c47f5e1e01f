/*
 * Combines an existing warehouse table schema with a new list of columns and returns the merged
 * WarehouseTableSchema.
 */
using ObmeDor.Core.Relational;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.History
{
    public interface IHistoryTableSchemaMerger
    {
        WarehouseTableSchema Merge(WarehouseTableSchema oldSchema, IReadOnlyList<WarehouseTableColumn> newSchema);
    }
}

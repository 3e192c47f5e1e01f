/*
 * Decides whether a column is one of four fixed system columns: the data source and source table
 * columns from the data supplier transform schema, and the warehouse created and modified time
 * columns from the incremental load schema.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = new[] { typeof(IIsPelvazoSystemColumnJudge) })]
    public class IsPelvazoSystemColumnJudge : IIsPelvazoSystemColumnJudge
    {
        public bool IsPelvazoSystemColumn(ColumnId columnId)
        {
            return SystemColumnIds.Contains(columnId);
        }

        // Built once per type, so each check is a hash lookup that relies on the equality defined
        // by ColumnId.
        static readonly HashSet<ColumnId> SystemColumnIds = new HashSet<ColumnId>
        {
            DataSupplierTransformSchema.DataSourceColumnId,
            DataSupplierTransformSchema.SourceTableColumnId,
            WarehouseIncrementalLoadSchema.WarehouseCreatedTimeColumnId,
            WarehouseIncrementalLoadSchema.WarehouseModifiedTimeColumnId,
        };
    }
}

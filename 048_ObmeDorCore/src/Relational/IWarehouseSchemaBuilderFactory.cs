/*
 * Contract for creating warehouse schema builders for staging and warehouse previews and for
 * staging tables built on given key columns.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational;

public interface IWarehouseSchemaBuilderFactory
{
    IWarehouseSchemaBuilder CreateForStagingPreview();
    IWarehouseSchemaBuilder CreateForWarehousePreview();
    /// <summary>
    /// Staging builders take the key columns and processing options that shape the table's keys and
    /// storage.
    /// </summary>
    IWarehouseSchemaBuilder CreateForStaging(IEnumerable<ColumnId> keys, ModelProcessOptions modelProcessOptions);
}

using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.Relational
{
    /// <summary>
    /// Builds warehouse schemas for preview and staging from column lists.
    /// </summary>
    public interface IWarehouseSchemaBuilder
    {
        /// <summary>
        /// Create a schema without any staging columns
        /// </summary>
        WarehouseTableSchema BuildForStagingPreview(IReadOnlyList<IColumn> columns);

        /// <summary>
        /// Builds the schema for a warehouse preview.
        /// </summary>
        WarehouseTableSchema BuildForWarehousePreview(IReadOnlyList<IColumn> columns);

        /// <summary>
        /// Create a table schema that includes staging columns
        /// </summary>
        WarehouseTableSchema BuildForStaging(IReadOnlyList<IColumn> columns, IEnumerable<ColumnId> keys, ModelProcessOptions modelProcessOptions);
    }
}

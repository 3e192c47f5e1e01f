using Serilog;
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    /// <summary>
    /// Used for materializing a partition from a data source.
    /// </summary>
    public interface IPartitionedFromDataSourceMaterializer
    {
        /// <summary>
        /// <para> Materialize a partition form a readabledata table, which is read from a data source.</para>
        /// <para> The materialized data will share the same staging timestamp.</para>
        /// </summary>
        long Materialize(
            PartitionLoadInfo partitionLoadInfo,
            IWarehouseCommandExecutor executor,
            StagingPartitionDefinition partitionDefinition, 
            ITableId tableId,
            IStreamDataTable dataTable,
            ILogger logger,
            CancellationToken cancellationToken);

        /// <summary>
        /// <para> Materialize a partition form a readabledata table, which is read from a data source.</para>
        /// <para> The materialized data will keep original derived timestamps for columns, used for historical aggregations: 'since x'.</para>
        /// </summary>
        long MaterializeWithPreservedTimestamps(
            PartitionLoadInfo partitionLoadInfo,
            IWarehouseCommandExecutor executor,
            StagingPartitionDefinition partitionDefinition,
            ITableId stagingTableId,
            IStreamDataTable dataTable,
            IWarehouseTableSchema schema,
            HashSet<ColumnId> columnsToExcludeFromTimestamp,
            ILogger logger, 
            CancellationToken cancellationToken);
    }
}

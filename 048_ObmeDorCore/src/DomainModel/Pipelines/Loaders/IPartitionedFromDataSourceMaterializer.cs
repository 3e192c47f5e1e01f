/*
 * Declares materialization of a streamed data table into a staging partition through a warehouse
 * command executor, in two variants. Both return a long and take partition load info, the
 * partition definition, a target table id, a logger and a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IPartitionedFromDataSourceMaterializer
{
    /// <summary>
    /// Plain variant: the target is any table id, and no schema or materialization definition is
    /// supplied.
    /// </summary>
    long Materialize(PartitionLoadInfo partitionLoadInfo, IWarehouseCommandExecutor executor,
        StagingPartitionDefinition partitionDefinition, ITableId tableId, IStreamDataTable dataTable, 
        ILogger logger, CancellationToken cancellationToken);

    /// <summary>
    /// Variant that also takes the source materialization definition and the warehouse table
    /// schema, targets a source materialized staging table id, and receives a set of column ids to
    /// leave out of timestamp handling.
    /// </summary>
    long MaterializeWithPreservedTimestamps(ISourceTableMaterializationDefinition materializationDefinition,
        PartitionLoadInfo partitionLoadInfo, IWarehouseCommandExecutor executor,
        StagingPartitionDefinition partitionDefinition, ISourceMaterializedTableId stagingTableId,
        IStreamDataTable dataTable, WarehouseTableSchema schema,
        HashSet<ColumnId> columnsToExcludeFromTimestamp,
        ILogger logger, CancellationToken cancellationToken);
}

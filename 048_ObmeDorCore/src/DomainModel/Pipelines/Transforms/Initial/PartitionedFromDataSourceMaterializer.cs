/*
 * Loads streamed rows into one partition of a staging table by one of two paths. Materialize
 * rebuilds the stream as an in-memory DataTable and passes it straight to the executor's
 * PopulateTablePartition. MaterializeWithPreservedTimestamps first copies the stream into a
 * temporary table derived from the staging id. It then calls the executor's
 * MergeExistingTimestamps with the temporary and staging tables. Finally it fills the staging
 * partition from a SELECT over the temporary table. The temporary table is dropped in a finally
 * block, so it does not outlive the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    [SingleInstance(As = [typeof(IPartitionedFromDataSourceMaterializer)])]
    public class PartitionedFromDataSourceMaterializer : IPartitionedFromDataSourceMaterializer
    {
        public PartitionedFromDataSourceMaterializer(IFullLoadFromSourceMaterializer fullLoadFromSourceMaterializer)
        {
            _fullLoadFromSourceMaterializer = fullLoadFromSourceMaterializer;
        }

        public long Materialize(
            PartitionLoadInfo partitionLoadInfo,
            IWarehouseCommandExecutor executor,
            StagingPartitionDefinition partitionDefinition,
            ITableId tableId,
            IStreamDataTable dataTable,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            // Each stream column becomes a DataRowColumn that uses its database name and its SQL
            // data type. The stream's rows are then paired with this rebuilt schema.
            var dt = new DataTable(new DataTableSchema(dataTable.Schema.Columns.Select(c => new DataRowColumn((string)c.Name.Database, c.DataType.ToSqlDataType()))), dataTable.Rows);
            // This overload takes the DataTable and the load info, and it returns the executor's
            // count directly.
            return executor.PopulateTablePartition(tableId, dt, partitionDefinition, partitionLoadInfo, logger, cancellationToken);
        }

        public long MaterializeWithPreservedTimestamps(
            PartitionLoadInfo partitionLoadInfo,
            IWarehouseCommandExecutor executor,
            StagingPartitionDefinition partitionDefinition,
            ITableId stagingTableId,
            IStreamDataTable dataTable,
            IWarehouseTableSchema schema,
            HashSet<ColumnId> columnsToExcludeFromTimestamp,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            var sourceTableId = new SourceIncrementalLoadTempTable(stagingTableId);

            try
            {
                // The same schema later shapes the SELECT in MergeTimestampsAndPopulate, so the
                // temporary table and that query list the same columns.
                executor.CreateOrRecreateTable(sourceTableId, schema, logger, cancellationToken);

                var rowsMaterialized = _fullLoadFromSourceMaterializer.Materialize(
                    partitionLoadInfo.MaterializeInfo,
                    executor,
                    sourceTableId,
                    dataTable,
                    logger,
                    cancellationToken);

                logger.Debug("Partition incremental load: Rows copied to temp table: {RowsMaterialized}", rowsMaterialized);

                // This must run after the copy, because it works on the temporary table's
                // contents. Columns in columnsToExcludeFromTimestamp are passed through to the
                // executor.
                executor.MergeExistingTimestamps(
                    sourceTableId,
                    stagingTableId,
                    schema,
                    columnsToExcludeFromTimestamp,
                    logger,
                    cancellationToken);

                // The populate count is returned, not rowsMaterialized, so the result reflects
                // what the executor reports for the partition.
                return MergeTimestampsAndPopulate(
                    stagingTableId,
                    sourceTableId,
                    schema,
                    executor,
                    partitionDefinition,
                    logger,
                    cancellationToken);
            }
            finally
            {
                executor.DropTable(sourceTableId, CancellationToken.None);
            }
        }

        private static long MergeTimestampsAndPopulate(
            ITableId stagingTableId,
            ITableId sourceTableId,
            IWarehouseTableSchema schema,
            IWarehouseCommandExecutor commandExecutor,
            StagingPartitionDefinition partitionDefinition,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            // The QTable has one QColumn for each schema column, so the SELECT lists every schema
            // column in schema order. The staging partition must accept that column list.
            var sourceTable = CreateSourceTable(sourceTableId, schema);
            var selectSourceTimestamps = new QSelect(sourceTable, sourceTable.Columns);
            // This overload takes a query instead of a DataTable and receives no load info.
            return commandExecutor.PopulateTablePartition(stagingTableId, selectSourceTimestamps, partitionDefinition, logger,
                                                          cancellationToken);
        }

        private static QTable CreateSourceTable(ITableId sourceTableId, IWarehouseTableSchema sourceTableSchema)
        {
            return new QTable(sourceTableId,
                              sourceTableSchema.Columns.Select(column => new QColumn(column.Name)));
        }

        /// <summary>
        /// Shared by every call, since the class is registered as a single instance.
        /// </summary>
        private IFullLoadFromSourceMaterializer _fullLoadFromSourceMaterializer;
    }

    /// <summary>
    /// Mirrors PartitionDefinition but names the partition column on the staging table. A null
    /// Start means the range has no lower bound.
    /// </summary>
    public record StagingPartitionDefinition(string StagingColumnName, DateTime? Start, DateTime End);
}

/*
 * Loads data entry rows into a warehouse staging table, either fully or incrementally. A full load
 * copies the rows straight into the staging table. An incremental load copies them into a
 * temporary table built with the loader's keys and registers that table for the pipeline. It then
 * merges the table into staging with the process timestamp, deletes staging rows by comparing
 * against it, and records the merged and deleted counts. The temporary table is dropped afterwards
 * unless a switch keeps incremental load tables.
 */
using Autofac.AttributeExtensions;
using Serilog;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = [typeof(IFromDataEntryMaterializer)])]
    public class FromDataEntryMaterializer : IFromDataEntryMaterializer
    {
        private readonly ITablePopulator tablePopulator;
        private readonly FromDataEntryDataProvider dataProvider;
        private readonly IWarehouseSchemaBuilder warehouseSchemaBuilder;
        private readonly IPublishedStagingIncrementalTablesRepositoryFactory publishedStagingIncrementalTablesRepositoryFactory;

        public FromDataEntryMaterializer(ITablePopulator tablePopulator, FromDataEntryDataProvider dataProvider,
            IWarehouseSchemaBuilder warehouseSchemaBuilder,
            IPublishedStagingIncrementalTablesRepositoryFactory publishedStagingIncrementalTablesRepositoryFactory)
        {
            this.tablePopulator = tablePopulator;
            this.dataProvider = dataProvider;
            this.warehouseSchemaBuilder = warehouseSchemaBuilder;
            this.publishedStagingIncrementalTablesRepositoryFactory = publishedStagingIncrementalTablesRepositoryFactory;
        }

        public void MaterializeFullLoad(IStagingTableMaterializationDefinition materializationDefinition,
            IPipeline<IFromDataEntryLoader> pipeline, MaterializeDataEntryInfo materializeInfo,
            ProcessTimeStamp timestamp, IWarehouseCommandExecutor commandExecutor, ILogger logger,
            CancellationToken cancellationToken)
        {
            // Reads the loader's rows with the process timestamp and copies them directly into the
            // staging table, with no temporary table.
            var dataTable = this.dataProvider.ReadData(pipeline.Loader, timestamp);

            this.tablePopulator.Populate(materializeInfo.MaterializeInfo, commandExecutor, materializationDefinition.StagingTableId,
                dataTable, logger, cancellationToken);
        }

        public void MaterializeIncremental(
            IStagingTableMaterializationDefinition materializationDefinition,
            IPipeline<IFromDataEntryLoader> pipeline, MaterializeDataEntryInfo materializeInfo,
            ProcessTimeStamp timestamp,
            ModelProcessOptions processOptions,
            IWarehouseCommandExecutor commandExecutor,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            var targetTableId = materializationDefinition.StagingTableId;
            var stagingIncrementalTablesRepository = this.publishedStagingIncrementalTablesRepositoryFactory.Create(commandExecutor);
            var incrementalLoadTableId = new SourceIncrementalLoadTempTable(targetTableId);
            // The schema carries the loader's keys and is passed to table creation, the merge and
            // the delete, so all three use the same key columns.
            var tableSchema = this.warehouseSchemaBuilder.BuildForStaging(pipeline.Loader.StagingSchema.Columns,
                pipeline.Loader.Keys, processOptions);
            // Read before the try block, so a failure thrown by ReadData happens before any
            // temporary table exists.
            var dataTable = this.dataProvider.ReadData(pipeline.Loader, timestamp);

            try
            {
                commandExecutor.CreateOrRecreateTable(incrementalLoadTableId, tableSchema, logger, cancellationToken);
                // Registered under the pipeline id paired with DataSupplierId.NullDataSupplier
                // rather than a real supplier id.
                stagingIncrementalTablesRepository.SetIncrementalLoadTableId(
                    new PipelineDataSupplierId(pipeline.Id, DataSupplierId.NullDataSupplier), incrementalLoadTableId);

                var rowsCopied = this.tablePopulator.Populate(materializeInfo.MaterializeInfo, commandExecutor,
                    incrementalLoadTableId, dataTable, logger, cancellationToken);
                logger.Debug("Data entry incremental load: Rows copied to temp table: {RowsCopied}", rowsCopied);

                // The empty set passed here excludes no columns from timestamping during the
                // merge.
                var rowsMerged = commandExecutor.IncrementalMerge(targetTableId,
                    incrementalLoadTableId, tableSchema, timestamp, logger, new(), cancellationToken);
                logger.Debug("Data entry incremental load: Rows merged into staging: {RowsMerged}", rowsMerged);
                materializeInfo.IncrementalMergedRows = rowsMerged;

                // Runs after the merge against the same temporary table and schema; its count is
                // stored separately from the merged count.
                var rowsDeleted = commandExecutor.IncrementalDelete(targetTableId,
                    incrementalLoadTableId, tableSchema, logger, cancellationToken);
                logger.Debug("Data entry incremental load: Rows deleted from staging: {RowsDeleted}", rowsDeleted);
                materializeInfo.IncrementalDeletedRows = rowsDeleted;
            }
            finally
            {
                // The drop is skipped only when the switch keeps incremental load tables, and it
                // gets CancellationToken.None rather than the caller's token.
                if (!ModellerCoreSwitch.NonTransientIncrementalLoadTables.Enabled)
                {
                    commandExecutor.DropTable(incrementalLoadTableId, CancellationToken.None);
                }
            }
        }
    }
}

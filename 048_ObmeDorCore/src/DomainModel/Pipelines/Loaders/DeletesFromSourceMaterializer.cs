/*
 * Removes rows from a warehouse staging table when their keys appear in a set of deletes read from
 * a data source. The public method runs the work under a retry strategy tied to the caller's
 * cancellation token. Each run reads the deletes, passes them through the definition's delete
 * transform with the process timestamp, and bulk-copies them into a temporary table built from the
 * staging columns and keys. It then removes the staging rows whose keys match, and stores the
 * deleted count on the info object before returning it.
 */
using Serilog;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class DeletesFromSourceMaterializer : IDeletesFromSourceMaterializer
    {
        private readonly ITablePopulator tablePopulator;
        private readonly IWarehouseSchemaBuilder warehouseSchemaBuilder;
        private readonly IFromDataSourceDeletesProvider deletesProvider;
        private readonly IFromDataSourceDeletesSchemaProvider fromDataSourceDeletesSchemaProvider;
        private readonly IHasProcessTimestamp hasProcessTimestamp;
        private readonly IDataSourceMaterializationRetry dataSourceMaterializationRetry;

        public DeletesFromSourceMaterializer(ITablePopulator tablePopulator, IWarehouseSchemaBuilder warehouseSchemaBuilder,
            IFromDataSourceDeletesProvider deletesProvider,
            IFromDataSourceDeletesSchemaProvider fromDataSourceDeletesSchemaProvider,
            IHasProcessTimestamp hasProcessTimestamp,
            IDataSourceMaterializationRetry dataSourceMaterializationRetry)
        {
            this.tablePopulator = tablePopulator;
            this.warehouseSchemaBuilder = warehouseSchemaBuilder;
            this.deletesProvider = deletesProvider;
            this.fromDataSourceDeletesSchemaProvider = fromDataSourceDeletesSchemaProvider;
            this.hasProcessTimestamp = hasProcessTimestamp;
            this.dataSourceMaterializationRetry = dataSourceMaterializationRetry;
        }

        public long MaterializeSourceDeletes(IPipeline<IFromDataSourceLoader> pipeline,
            ISourceTableMaterializationDefinition materializationDefinition,
            WarehouseTimeStamp deletesCapturedTo, MaterializeSourceInfo materializeSourceInfo,
            IWarehouseCommandExecutor executor, ModelProcessOptions modelProcessOptions,
            IPipelineRetrySettings pipelineRetrySettings, ILogger logger, CancellationToken cancellationToken)
        {
            // The inner method is passed as a lambda that takes the token handed over by the
            // wrapper, so cancellation reaches it through CancelOn. If the strategy runs the
            // lambda more than once, every step is repeated, including reading a new timestamp and
            // recreating the temporary table.
            return Configure.Run<long>(
                Configure.CancelOn(
                    this.dataSourceMaterializationRetry.GetMaterializationRetryStrategy(pipelineRetrySettings, logger),
                    cancellationToken),
                token => this.InnerMaterializeSourceDeletes(pipeline, materializationDefinition, deletesCapturedTo,
                    materializeSourceInfo, executor, modelProcessOptions, logger, token));
        }

        private long InnerMaterializeSourceDeletes(IPipeline<IFromDataSourceLoader> pipeline,
            ISourceTableMaterializationDefinition materializationDefinition,
            WarehouseTimeStamp deletesCapturedTo, MaterializeSourceInfo materializeSourceInfo,
            IWarehouseCommandExecutor executor, ModelProcessOptions modelProcessOptions, 
            ILogger logger, CancellationToken cancellationToken)
        {
            var timestamp = this.hasProcessTimestamp.Get();

            // The deletes source schema is fetched first because both the read and the staging
            // schema lookup below need it.
            var deletesSourceTableSchema = this.fromDataSourceDeletesSchemaProvider.GetDeletesSourceTableSchema(materializationDefinition.Schemas);
            var dataTable = this.deletesProvider.ReadSourceDeletes(pipeline, materializationDefinition,
                deletesSourceTableSchema, deletesCapturedTo, logger, cancellationToken);

            var stagingSchema = this.fromDataSourceDeletesSchemaProvider.GetDeletesStagingSchema(pipeline.Loader, deletesSourceTableSchema, materializationDefinition);

            // Applies the definition's delete transform to the raw deletes, giving it the process
            // timestamp read at the start of this run.
            var transformedDataTable = materializationDefinition.StreamProcessTransformDeletes(logger)
                .StreamProcess(dataTable, timestamp);

            return DeleteMatchingKeysFromStaging(materializationDefinition, transformedDataTable,
                CreateDeletesStagingTableWarehouseSchema(stagingSchema, materializationDefinition.Schemas, modelProcessOptions),
                materializeSourceInfo, executor, logger, cancellationToken);
        }

        /// <summary>
        /// Uses one schema, built with the staging keys, both to create the temporary table and to
        /// drive the key match, so the two steps agree on which columns identify a row.
        /// </summary>
        private long DeleteMatchingKeysFromStaging(ISourceTableMaterializationDefinition materializationDefinition,
            IStreamDataTable dataTable, WarehouseTableSchema deletesSchema, MaterializeSourceInfo materializeSourceInfo,
            IWarehouseCommandExecutor executor, ILogger logger, CancellationToken cancellationToken)
        {
            var deletesTempTableId = new SourceDeletesTempTable(materializationDefinition.StagingTableId);
            try
            {
                // The rename hook runs while any table already under this id is still in place,
                // before CreateOrRecreateTable builds a fresh one; the new table is then recorded
                // on the definition.
                materializationDefinition.RenameIncrementalDeletesTableIfRequired(deletesTempTableId, executor, logger, cancellationToken);
                executor.CreateOrRecreateTable(deletesTempTableId, deletesSchema, logger, cancellationToken);
                materializationDefinition.RecordIncrementalDeletesTable(deletesTempTableId, executor);

                // Populate gets null in place of a materialize info object here; the copied count
                // is only logged.
                var rowsCopied = this.tablePopulator.Populate(null, executor, deletesTempTableId, dataTable,
                    logger, cancellationToken);
                logger.Debug("Source deletes: Rows copied to temp table: {RowsCopied}", rowsCopied);

                var rowsDeleted = executor.DeleteMatchingKeys(
                    materializationDefinition.StagingTableId, deletesTempTableId, deletesSchema, logger, cancellationToken);
                logger.Debug("Source deletes: Rows deleted: {RowsDeleted}", rowsDeleted);

                // The delete count is written to the caller's info object as well as returned.
                materializeSourceInfo.RowsDeleted = rowsDeleted;
                return rowsDeleted;
            }
            finally
            {
                // Runs on success and on failure; the temporary table is kept only when the switch
                // is enabled. The drop is given CancellationToken.None, so the caller's cancelled
                // token is not passed to the cleanup.
                if (!ModellerCoreSwitch.NonTransientIncrementalLoadTables.Enabled)
                {
                    executor.DropTable(deletesTempTableId, CancellationToken.None);
                }
            }
        }

        /// <summary>
        /// Builds the temporary table's warehouse schema from the deletes staging columns, keyed by
        /// the definition's staging keys and shaped by the process options.
        /// </summary>
        private WarehouseTableSchema CreateDeletesStagingTableWarehouseSchema(IPipelineTableSchema stagingSchema,
            ISourceTableMaterializationSchemas schemas, ModelProcessOptions modelProcessOptions)
        {
            return this.warehouseSchemaBuilder.BuildForStaging(stagingSchema.Columns, schemas.StagingKeys,
                modelProcessOptions);
        }
    }
}

/*
 * Performs an incremental load from a data source into a staging table. Under a retry strategy
 * tied to the caller's token, each run reads the rows selected by the timestamp column settings,
 * incremental timestamp and active range. It copies them into a temporary table shaped like
 * staging and merges that table into staging with the process timestamp. Columns that the
 * pipeline's first step unmaps are excluded from timestamping. The temporary table is dropped
 * afterwards unless a switch keeps incremental load tables.
 */
using Serilog;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class IncrementalFromSourceMaterializer : IIncrementalFromSourceMaterializer
    {
        private readonly ITablePopulator tablePopulator;
        private readonly IFromDataSourceDataProvider dataProvider;
        private readonly IHasProcessTimestamp hasProcessTimestamp;
        private readonly IWarehouseSchemaBuilder warehouseSchemaBuilder;
        private readonly IDataSourceMaterializationRetry dataSourceMaterializationRetry;

        public IncrementalFromSourceMaterializer(ITablePopulator tablePopulator, IFromDataSourceDataProvider dataProvider,
            IHasProcessTimestamp hasProcessTimestamp, IWarehouseSchemaBuilder warehouseSchemaBuilder,
            IDataSourceMaterializationRetry dataSourceMaterializationRetry)
        {
            this.tablePopulator = tablePopulator;
            this.dataProvider = dataProvider;
            this.hasProcessTimestamp = hasProcessTimestamp;
            this.warehouseSchemaBuilder = warehouseSchemaBuilder;
            this.dataSourceMaterializationRetry = dataSourceMaterializationRetry;
        }

        public long MaterializeIncrementalLoad(IPipeline<IFromDataSourceLoader> pipeline,
            ISourceTableMaterializationDefinition materializationDefinition,
            IncrementalLoadTimestampColumnSettings timestampColumnSettings, IncrementalTimestamp incrementalTimestamp,
            ActiveRange activeRange, IParameterResolver parameterResolver, MaterializeInfo materializeInfo, IWarehouseCommandExecutor executor, 
            ModelProcessOptions modelProcessOptions, IPipelineRetrySettings pipelineRetrySettings, ILogger logger, CancellationToken cancellationToken)
        {
            // The lambda takes the token supplied by the wrapper. If the strategy runs it again,
            // every step is repeated, including recreating the temporary table.
            return Configure.Run<long>(
                Configure.CancelOn(
                    this.dataSourceMaterializationRetry.GetMaterializationRetryStrategy(pipelineRetrySettings, logger),
                    cancellationToken),
                token => this.InnerMaterializeIncrementalLoad(pipeline, materializationDefinition,
                    timestampColumnSettings, incrementalTimestamp, activeRange, parameterResolver, materializeInfo,
                    executor, modelProcessOptions, logger, token));
        }

        private long InnerMaterializeIncrementalLoad(IPipeline<IFromDataSourceLoader> pipeline,
            ISourceTableMaterializationDefinition materializationDefinition,
            IncrementalLoadTimestampColumnSettings timestampColumnSettings,
            IncrementalTimestamp incrementalTimestamp, ActiveRange activeRange, IParameterResolver parameterResolver, MaterializeInfo materializeInfo,
            IWarehouseCommandExecutor executor, ModelProcessOptions modelProcessOptions, 
            ILogger logger, CancellationToken cancellationToken)
        {
            var timestamp = this.hasProcessTimestamp.Get();

            // The process timestamp read just above is passed both to the read and, later, to the
            // merge, so one run uses a single value.
            var dataTable = this.dataProvider.ReadDataIncremental(pipeline, materializationDefinition,
                timestampColumnSettings, incrementalTimestamp, activeRange, parameterResolver, timestamp, logger, cancellationToken);

            var stagingSchema = CreateStagingTableWarehouseSchema(materializationDefinition.Schemas, modelProcessOptions);
            // Gathered per run from the pipeline's first step and handed to the merge.
            var columnsToExcludeFromTimestamp = GetUnmappedColumnsOnFirstStep(pipeline);

            return MergeIntoStaging(materializationDefinition, dataTable, materializeInfo, stagingSchema, timestamp, columnsToExcludeFromTimestamp, executor, logger, cancellationToken);
        }

        /// <summary>
        /// Stages the rows in a temporary table named after the staging table, then merges them
        /// into staging using the staging schema and keys. The result is the count copied into the
        /// temporary table; the merge's affected count is only logged.
        /// </summary>
        private long MergeIntoStaging(ISourceTableMaterializationDefinition materializationDefinition,
            IStreamDataTable dataTable, MaterializeInfo materializeInfo, WarehouseTableSchema stagingSchema, ProcessTimeStamp timestamp,
            HashSet<ColumnId> columnsToExcludeFromTimestamp, IWarehouseCommandExecutor executor, ILogger logger, CancellationToken cancellationToken)
        {
            var incrementalLoadTableId = new SourceIncrementalLoadTempTable(materializationDefinition.StagingTableId);
            try
            {
                // The rename hook runs before CreateOrRecreateTable, while any table already under
                // this id is still in place; the new table is recorded on the definition
                // afterwards.
                materializationDefinition.RenameIncrementalLoadTableIfRequired(incrementalLoadTableId, executor, logger, cancellationToken);
                executor.CreateOrRecreateTable(incrementalLoadTableId, stagingSchema, logger, cancellationToken);
                materializationDefinition.RecordIncrementalLoadTable(incrementalLoadTableId, executor);

                var rowsCopied = this.tablePopulator.Populate(materializeInfo, executor, incrementalLoadTableId, dataTable,
                    logger, cancellationToken);
                logger.Debug("Source incremental load: Rows copied to temp table: {RowsCopied}", rowsCopied);

                // The excluded columns go to the merge alongside the process timestamp.
                var rowsAffected = executor.IncrementalMerge(materializationDefinition.StagingTableId,
                    incrementalLoadTableId, stagingSchema, timestamp, logger, columnsToExcludeFromTimestamp, cancellationToken);
                logger.Debug("Source incremental load: Rows added/updated: {RowsAffected}", rowsAffected);

                return rowsCopied;
            }
            finally
            {
                // Runs on success and on failure, and the drop gets CancellationToken.None rather
                // than the caller's token.
                if (!ModellerCoreSwitch.NonTransientIncrementalLoadTables.Enabled)
                {
                    executor.DropTable(incrementalLoadTableId, CancellationToken.None);
                }
            }
        }

        /// <summary>
        /// Builds the staging schema that shapes both the temporary table and the merge, from the
        /// staging columns and keys.
        /// </summary>
        private WarehouseTableSchema CreateStagingTableWarehouseSchema(
            ISourceTableMaterializationSchemas schemas, ModelProcessOptions modelProcessOptions)
        {
            return this.warehouseSchemaBuilder.BuildForStaging(schemas.StagingSchema.Columns, schemas.StagingKeys,
                modelProcessOptions);
        }

        /// <summary>
        /// Takes the unmapped column ids of the first step, or an empty set when the pipeline has
        /// no steps. For example, a first step that unmaps columns A and B gives {A, B}, so those
        /// two are excluded from timestamping.
        /// </summary>
        private static HashSet<ColumnId> GetUnmappedColumnsOnFirstStep(IPipeline pipeline)
        {
            var firstStep = pipeline.Steps.FirstOrNone();
            return firstStep.Select(s => s.UnmapTransformSettings.UnmappedColumnIds.ToHashSet()).Or(new HashSet<ColumnId>());
        }
    }
}

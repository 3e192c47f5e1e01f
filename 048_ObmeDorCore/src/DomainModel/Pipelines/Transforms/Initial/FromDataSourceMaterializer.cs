/*
 * Moves one source table's rows into its warehouse staging table under a retry policy, in one of
 * five modes: full load, timestamp-based incremental load, source deletes, partition, and
 * partition with preserved timestamps. Each public method wraps its whole read-then-write sequence
 * in Configure.Run with the strategy from RetryStrategy, so a failed attempt re-reads the source
 * and takes a fresh process timestamp. Rows are read through the injected data or deletes
 * provider, and staging warehouse schemas come from the schema builder. The write goes to one of
 * four mode-specific materializers, whose row count each method returns. The partition modes also
 * tag their log events with a readable partition range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Serilog.Context;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Logging;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Utilities;
using static Pelvazo.Collections.Maybe;
using CancellationToken = System.Threading.CancellationToken;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public class FromDataSourceMaterializer : IFromDataSourceMaterializer
    {
        /// <summary>
        /// There is one writer per load mode; in this class the full-load writer is called only by
        /// MaterializeFullLoad.
        /// </summary>
        readonly IFullLoadFromSourceMaterializer fullLoadFromSourceMaterializer;
        readonly ITimestampFromDataSourceMaterializer timestampFromDataSourceMaterializer;
        readonly IPartitionedFromDataSourceMaterializer partitionedFromDataSourceMaterializer;
        readonly IFromDataSourceDeletesMaterializer fromDataSourceDeletesMaterializer;
        readonly IWarehouseSchemaBuilder warehouseSchemaBuilder;
        readonly IFromDataSourceDataProvider dataProvider;
        readonly IFromDataSourceDeletesProvider deletesProvider;
        readonly IFromDataSourceDeletesSchemaProvider deletesSchemaProvider;
        readonly IHasProcessTimestamp hasProcessTimestamp;
        readonly IDelayer delayer;

        public FromDataSourceMaterializer(IFullLoadFromSourceMaterializer fullLoadFromSourceMaterializer,
            ITimestampFromDataSourceMaterializer timestampFromDataSourceMaterializer,
            IPartitionedFromDataSourceMaterializer partitionedFromDataSourceMaterializer,
            IFromDataSourceDeletesMaterializer fromDataSourceDeletesMaterializer,
            IWarehouseSchemaBuilder warehouseSchemaBuilder,
            IFromDataSourceDataProvider dataProvider,
            IFromDataSourceDeletesProvider deletesProvider,
            IFromDataSourceDeletesSchemaProvider fromDataSourceDeletesSchemaProvider,
            IHasProcessTimestamp hasProcessTimestamp,
            IDelayer delayer)
        {
            this.fullLoadFromSourceMaterializer = fullLoadFromSourceMaterializer;
            this.timestampFromDataSourceMaterializer = timestampFromDataSourceMaterializer;
            this.partitionedFromDataSourceMaterializer = partitionedFromDataSourceMaterializer;
            this.fromDataSourceDeletesMaterializer = fromDataSourceDeletesMaterializer;
            this.warehouseSchemaBuilder = warehouseSchemaBuilder;
            this.dataProvider = dataProvider;
            this.deletesProvider = deletesProvider;
            deletesSchemaProvider = fromDataSourceDeletesSchemaProvider;
            this.hasProcessTimestamp = hasProcessTimestamp;
            this.delayer = delayer;
        }

        public long MaterializeFullLoad(IPipeline<IFromDataSourceLoader> pipeline, ISourceTableMaterializationDefinition materializationDefinition,
            IParameterResolver parameterResolver, MaterializeInfo materializeInfo,
            IWarehouseCommandExecutor executor, IPipelineRetrySettings pipelineRetrySettings, ILogger logger, CancellationToken cancellationToken) =>
            Configure.Run(RetryStrategy(pipelineRetrySettings, logger)
                .CancelOn(cancellationToken), ct =>
            {
                // The timestamp is taken inside the retried delegate, so each attempt reads with
                // its own start timestamp, and the same value goes to the data provider.
                var materializationStartTimestamp = hasProcessTimestamp.Get();

                // The read uses ct, the token Configure.Run hands to the delegate, rather than the
                // outer cancellationToken.
                var streamDataTable = dataProvider.ReadAllData(pipeline, materializationDefinition, parameterResolver,
                    materializationStartTimestamp, logger, ct);

                // Rows are written straight into the staging table, with no warehouse schema build
                // and no merge, and the writer's count becomes this method's result.
                return fullLoadFromSourceMaterializer.Materialize(materializeInfo, executor, materializationDefinition.StagingTableId,
                    streamDataTable, logger, ct);
            });

        public long MaterializeIncrementalLoad(IPipeline<IFromDataSourceLoader> pipeline,
            ISourceTableMaterializationDefinition materializationDefinition,
            TimestampIncrementalLoadSettings timestampIncrementalLoadSettings,
            IncrementalTimestamp incrementalTimestamp, IParameterResolver parameterResolver,
            MaterializeInfo materializeInfo, IWarehouseCommandExecutor executor,
            ModelProcessOptions modelProcessOptions, IPipelineRetrySettings pipelineRetrySettings, ILogger logger, CancellationToken cancellationToken) =>
            Configure.Run(RetryStrategy(pipelineRetrySettings, logger).CancelOn(cancellationToken), ct =>
            {
                var materializationStartTimestamp = hasProcessTimestamp.Get();

                var streamDataTable = dataProvider.ReadDataIncremental(pipeline, materializationDefinition,
                    timestampIncrementalLoadSettings, incrementalTimestamp, parameterResolver,
                    materializationStartTimestamp, logger, ct);
                
                // The warehouse schema is built from the staging columns and the staging keys; the
                // timestamp materializer uses it both for its temp table and for the merge.
                var warehouseTableSchema = CreateStagingTableWarehouseSchema(materializationDefinition.Schemas, modelProcessOptions);

                // Columns that the first pipeline step unmaps are kept out of timestamp handling
                // in the merge; a pipeline with no steps yields an empty set.
                var unmappedColumnsOnFirstStep = GetUnmappedColumnsOnFirstStep(pipeline);

                // The start timestamp that was given to the reader is also passed on as the merge
                // timestamp.
                return timestampFromDataSourceMaterializer.Materialize(warehouseTableSchema, materializeInfo,
                    executor, materializationDefinition.StagingTableId, streamDataTable, materializationStartTimestamp,
                    unmappedColumnsOnFirstStep, logger, ct);
            });

        public long MaterializeSourceDeletes(IPipeline<IFromDataSourceLoader> pipeline,
            ISourceTableMaterializationDefinition materializationDefinition,
            WarehouseTimeStamp deletesCapturedTo,
            MaterializeSourceInfo materializeSourceInfo,
            IWarehouseCommandExecutor executor,
            ModelProcessOptions modelProcessOptions,
            IPipelineRetrySettings pipelineRetrySettings, ILogger logger, CancellationToken cancellationToken) =>
            Configure.Run(RetryStrategy(pipelineRetrySettings, logger).CancelOn(cancellationToken), ct =>
            {
                var materializationStartTimestamp = hasProcessTimestamp.Get();

                // Deletes have their own source schema, derived from the table's schemas rather
                // than taken as the regular source schema.
                var deletesSchema = deletesSchemaProvider.GetDeletesSourceTableSchema(materializationDefinition.Schemas);

                // Reads the deletes captured up to deletesCapturedTo, shaped by the deletes
                // schema.
                var dataTable = deletesProvider.ReadSourceDeletes(pipeline, materializationDefinition, deletesSchema,
                    deletesCapturedTo, logger, ct);
                
                // The transform is applied in the Materialize call below, where StreamProcess
                // receives the read table and this attempt's start timestamp.
                var streamProcessTransform = materializationDefinition.StreamProcessTransformDeletes(logger);
                
                var stagingSchema = deletesSchemaProvider.GetDeletesStagingSchema(
                    pipeline.Loader, deletesSchema, materializationDefinition);
                
                // Columns come from the deletes staging schema while the keys are the regular
                // staging keys, so delete rows are keyed like ordinary staging rows.
                var warehouseTableSchema = CreateDeletesStagingTableWarehouseSchema(
                    stagingSchema, materializationDefinition.Schemas, modelProcessOptions);

                return fromDataSourceDeletesMaterializer.Materialize(warehouseTableSchema,
                    materializeSourceInfo,
                    executor,
                    materializationDefinition.StagingTableId,
                    streamProcessTransform.StreamProcess(dataTable, materializationStartTimestamp),
                    logger, ct);
            });

        public long MaterializePartition(
            IPipeline<IFromDataSourceLoader> pipeline,
            ISourceTableMaterializationDefinition materializationDefinition,
            PartitionDefinition partitionDefinition, IParameterResolver parameterResolver,
            PartitionLoadInfo loadInfo, IWarehouseCommandExecutor executor, 
            IPipelineRetrySettings pipelineRetrySettings, ILogger logger, CancellationToken cancellationToken)
        {
            // The property is pushed outside Configure.Run, so the log events of every retry
            // attempt carry CurrentPartition; it is removed when the method returns or throws.
            using var _ = LogContext.PushProperty("CurrentPartition", GetPartitionLog(partitionDefinition));

            return Configure.Run(RetryStrategy(pipelineRetrySettings, logger).CancelOn(cancellationToken),
                ct =>
                {
                    var materializationStartTimestamp = hasProcessTimestamp.Get();
                                           
                    var streamDataTable =
                        dataProvider.ReadDataForPartition(pipeline, materializationDefinition, partitionDefinition,
                            parameterResolver, materializationStartTimestamp, logger, ct);
                    // PartitionColumnNotFound raised here matches none of the retry conditions, so
                    // it ends the call on the first attempt, after the source read has already
                    // been requested.
                    var stagingPartitionDefinition = CreateStagingPartitionDefinition(materializationDefinition,
                        partitionDefinition);

                    return partitionedFromDataSourceMaterializer.Materialize(loadInfo, executor,
                        stagingPartitionDefinition, materializationDefinition.StagingTableId, streamDataTable,
                        logger, ct);
                });
        }

        /// <summary>
        /// This uses the same read and partition mapping as MaterializePartition, but also builds
        /// the staging warehouse schema and the unmapped-column set that
        /// MaterializeWithPreservedTimestamps needs, as the incremental load does.
        /// </summary>
        public long MaterializePartitionPreservingTimestamps(
            IPipeline<IFromDataSourceLoader> pipeline, 
            ISourceTableMaterializationDefinition materializationDefinition,
            PartitionDefinition partitionDefinition, IParameterResolver parameterResolver,
            PartitionLoadInfo loadInfo, IWarehouseCommandExecutor executor, 
            ModelProcessOptions modelProcessOptions, IPipelineRetrySettings pipelineRetrySettings, ILogger logger, CancellationToken cancellationToken)
        {
            using var _ = LogContext.PushProperty("CurrentPartition", GetPartitionLog(partitionDefinition));

            return Configure.Run(RetryStrategy(pipelineRetrySettings, logger).CancelOn(cancellationToken),
                ct =>
                {                    
                    var materializationStartTimestamp = hasProcessTimestamp.Get();

                    var streamDataTable =
                        dataProvider.ReadDataForPartition(pipeline, materializationDefinition, partitionDefinition,
                            parameterResolver, materializationStartTimestamp, logger, ct);
                    
                    var stagingPartitionDefinition = CreateStagingPartitionDefinition(materializationDefinition,
                        partitionDefinition);

                    var unmappedColumnsOnFirstStep = GetUnmappedColumnsOnFirstStep(pipeline);
                    
                    var warehouseTableSchema = CreateStagingTableWarehouseSchema(materializationDefinition.Schemas, modelProcessOptions);

                    return partitionedFromDataSourceMaterializer.MaterializeWithPreservedTimestamps(loadInfo, executor,
                        stagingPartitionDefinition, materializationDefinition.StagingTableId, streamDataTable,
                        warehouseTableSchema, unmappedColumnsOnFirstStep, logger, ct);
                });
        }

        /// <summary>
        /// The conditions are tested in order, and the first one that matches decides how the
        /// exception is retried. Anything unmatched is rethrown at once, and retry activity is
        /// logged to the given logger.
        /// </summary>
        IRetryStrategy RetryStrategy(IPipelineRetrySettings pipelineRetrySettings, ILogger logger) =>
            Configure.Retry
                .When(e =>
                    pipelineRetrySettings.PipelineRetriesEnabled && ((!IsWampError(e) &&
                                                                      IsRetryableDataSourceException(e)) || e is DuplicateKeyException),
                    retry => retry
                        .Delay(TimeSpan.FromMinutes(pipelineRetrySettings.MinutesBetweenRetries), delayer)
                        .GiveUpAndThrowLastAfter(pipelineRetrySettings.NumberOfRetries + 1))
                .ElseWhen(IsWampError, retry => retry
                    .DelayExponentially(TimeSpan.FromMinutes(5),2, delayer)
                    .GiveUpAndThrowLastAfter(5))
                .ElseWhen(
                    e => e is DataSourceTableReadException {TransientError: true}
                         || e is RetryableWarehouseException, retry => retry
                        .Delay(TimeSpan.FromMilliseconds(500), delayer)
                        .GiveUpAndThrowLastAfter(10))
                .ElseThrow()
                        .LogTo(logger);

        static StagingPartitionDefinition CreateStagingPartitionDefinition(
            ISourceTableMaterializationDefinition materializationDefinition, PartitionDefinition partitionDefinition)
        {
            var sourceTableSchema = materializationDefinition.Schemas.SourceTableSchema;
            var stagingTableSchema = materializationDefinition.Schemas.StagingSchema;
            
            // The partition column is looked up by name in the source schema, its column id is
            // derived, and the staging column with that id supplies the database name. If that
            // chain yields null, PartitionColumnNotFound is thrown with the source column name.
            // Start and End are copied unchanged.
            return new(
                (string)(sourceTableSchema.GetColumn(partitionDefinition.ColumnName)
                     .Safe(FromDataSourceLoaderColumnIdGenerator.GetColumnIdFromSourceColumn)
                     .Safe(sourceColumnId => stagingTableSchema[sourceColumnId])
                 ?? throw new PartitionColumnNotFound(partitionDefinition.ColumnName)).Name.Database,
                partitionDefinition.Start, partitionDefinition.End);
        }

        /// <summary>
        /// Only the first step is consulted; its UnmappedColumnIds become a set, or an empty set is
        /// returned when the pipeline has no steps.
        /// </summary>
        static HashSet<ColumnId> GetUnmappedColumnsOnFirstStep(IPipeline pipeline)=>
            pipeline.Steps.FirstOrNone().Select(
                    s => s.UnmapTransformSettings.UnmappedColumnIds.ToHashSet())
                .Or(new HashSet<ColumnId>());

        IWarehouseTableSchema CreateStagingTableWarehouseSchema(
            ISourceTableMaterializationSchemas schemas, 
            ModelProcessOptions modelProcessOptions)
        {
            return warehouseSchemaBuilder.BuildForStaging(schemas.StagingSchema.Columns, schemas.StagingKeys, modelProcessOptions);
        }

        /// <summary>
        /// This differs from CreateStagingTableWarehouseSchema only in taking the columns from the
        /// given deletes staging schema instead of schemas.StagingSchema.
        /// </summary>
        IWarehouseTableSchema CreateDeletesStagingTableWarehouseSchema(
            IPipelineTableSchema stagingSchema,
            ISourceTableMaterializationSchemas schemas, 
            ModelProcessOptions modelProcessOptions)
        {
            return warehouseSchemaBuilder.BuildForStaging(stagingSchema.Columns, schemas.StagingKeys, modelProcessOptions);
        }

        static bool IsRetryableDataSourceException(Exception e)
        {
            // True for any DataSourceException except a DataSourceTableReadException whose
            // CriticalError is false; such non-critical read errors can only be retried by the
            // transient branch.
            return e is DataSourceException e1 &&
                   e1 is not DataSourceTableReadException {CriticalError: false};
        }

        static bool IsWampError(Exception exception)
        {
            // A data source timeout counts as a WAMP error without looking at any inner exception.
            if (exception is DataSourceOperationTimedOutException) return true;

            var dataSourceException = exception as DataSourceException;
            
            // For a DataSourceException the wrapped cause is tested, otherwise the exception
            // itself, so a DataSourceException with no inner exception is not a WAMP error.
            var innerException = dataSourceException != null ? dataSourceException.InnerException : exception;

            // Channel, session and WebSocket failures all count, and so do verbose errors whose
            // URI says the remote procedure or its registration no longer exists.
            return (innerException is Wamp.ChannelConnectionException ||
                    innerException is Wamp.ChannelConnectionTimeoutException ||
                    innerException is WampSharp.V2.Core.Contracts.WampConnectionBrokenException ||
                    innerException is WampSessionLostException ||
                    innerException is System.Net.WebSockets.WebSocketException ||
                    (innerException is Wamp.VerboseWampException verboseException &&
                     verboseException.ErrorUri is "wamp.error.no_such_procedure"
                         or "wamp.error.callee_unregistered" or "wamp.error.no_such_registration"));
        }
        
        /// <summary>
        /// Builds the CurrentPartition log value; for example, a partition without Start gives
        /// "Partition up to " followed by End.
        /// </summary>
        static string GetPartitionLog(PartitionDefinition partition) =>
            $"Partition {GetPartitionLogRange(partition.Start, partition.End)}";

        /// <summary>
        /// Dates use the invariant "d" pattern (month/day/year), so the log text does not depend on
        /// the machine's culture.
        /// </summary>
        static string GetPartitionLogRange(DateTime? start, DateTime end) =>
            start.HasValue
                ? $"for {start.Value.ToString("d", System.Globalization.CultureInfo.InvariantCulture)} to {end.ToString("d", System.Globalization.CultureInfo.InvariantCulture)}"
                : $"up to {end.ToString("d", System.Globalization.CultureInfo.InvariantCulture)}";

    }

    /// <summary>
    /// Raised by CreateStagingPartitionDefinition when the partition column cannot be traced from
    /// the source schema to a staging column.
    /// </summary>
    public class PartitionColumnNotFound : Exception
    {
        public PartitionColumnNotFound(string columnName) : base($"Could not find partition column ${columnName}")
        {
        }
    }
}

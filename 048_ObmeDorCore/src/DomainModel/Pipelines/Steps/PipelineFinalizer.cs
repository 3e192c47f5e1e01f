/*
 * Publishes and finalizes a pipeline's warehouse output through one of three mode-specific
 * finalizers (table, view or change tracking), picked from the pipeline's derived materialization
 * mode. Publish runs the view finalizer first and then the chosen finalizer's PublishFinalSchema.
 * Finalize gathers the pre-table id, the incremental load settings, the final schema, the settings
 * summary and the process timestamp once. It then records load timestamps, hands these values to
 * the chosen finalizer's FinalizeFinalSchema, and writes the last process time and the settings
 * summary. Repositories are created per call from the operation context's command executor, so
 * only the injected collaborators live in fields.
 */
using System;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.Logging;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.SummaryModel;

using ObmeDor.SqlGraph;
namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    /// <summary>
    /// Registered per dependency, so each consumer gets its own instance; no per-call data is kept
    /// in fields between calls.
    /// </summary>
    [InstancePerDependency]
    public class PipelineFinalizer : IPipelineFinalizer
    {
        /// <summary>
        /// The three mode finalizers are alternatives: Publish and Finalize each call exactly one
        /// of them, chosen by GetDerivedMaterializationMode.
        /// </summary>
        private readonly IMaterializingPipelineFinalizer materializingPipelineFinalizer;
        private readonly INonMaterializingPipelineFinalizer nonMaterializingPipelineFinalizer;
        private readonly IChangeTrackingPipelineFinalizer changeTrackingPipelineFinalizer;
        private readonly IViewFinalizer viewFinalizer;
        /// <summary>
        /// Supplies the final schema handed to whichever mode finalizer runs; Publish and Finalize
        /// each request it per call instead of caching it.
        /// </summary>
        private readonly IFinalSchemaProvider finalSchemaProvider;
        private readonly IHasProcessTimestamp hasProcessTimestamp;
        private readonly IWarehouseProcessTimestampsRepositoryFactory warehouseProcessTimestampsRepositoryFactory;
        private readonly IPipelineSettingSummaryProvider pipelineSummaryProvider;
        private readonly IProcessingContextFactory processingContextFactory;
        private readonly IStepTransformsPublisher stepTransformsPublisher;

        /// <summary>
        /// Used only through CreateWarehouseIncrementalLoadTimestampRepository, whose repository
        /// feeds ActualLoadTypeJudge.
        /// </summary>
        private readonly IWarehouseIncrementalLoadTimestampRepositoryFactory timestampRepositoryFactory;
        private readonly IWarehousePreviewTablesRepositoryFactory warehousePreviewTablesRepositoryFactory;
        private readonly IPipelineWarehouseTableIds pipelineWarehouseTableIds;
        private readonly IProcessIncrementalLoadSettingsFactory processIncrementalLoadSettingsFactory;
        private readonly IWarehouseTableMigrationHistoryRepositoryFactory warehouseTableMigrationHistoryRepositoryFactory;
        /// <summary>
        /// Passed with the pipeline to the incremental load settings factory in Finalize.
        /// </summary>
        private readonly ProcessOptions processOptions;
        /// <summary>
        /// Given to ActualLoadTypeJudge together with the timestamp repository.
        /// </summary>
        private readonly IProcessTableIdGenerator tableIdGenerator;

        public PipelineFinalizer(
            IMaterializingPipelineFinalizer materializingPipelineFinalizer,
            INonMaterializingPipelineFinalizer nonMaterializingPipelineFinalizer,
            IChangeTrackingPipelineFinalizer changeTrackingPipelineFinalizer,
            IViewFinalizer viewFinalizer,
            IFinalSchemaProvider finalSchemaProvider,
            IHasProcessTimestamp hasProcessTimestamp,
            IWarehouseProcessTimestampsRepositoryFactory warehouseProcessTimestampsRepositoryFactory,
            IPipelineSettingSummaryProvider pipelineSummaryProvider,
            IProcessingContextFactory processingContextFactory,
            IStepTransformsPublisher stepTransformsPublisher,
            IWarehouseIncrementalLoadTimestampRepositoryFactory timestampRepositoryFactory,
            IWarehousePreviewTablesRepositoryFactory warehousePreviewTablesRepositoryFactory,
            IPipelineWarehouseTableIds pipelineWarehouseTableIds,
            IProcessIncrementalLoadSettingsFactory processIncrementalLoadSettingsFactory,
            IWarehouseTableMigrationHistoryRepositoryFactory warehouseTableMigrationHistoryRepositoryFactory,
            ProcessOptions processOptions,
            IProcessTableIdGenerator tableIdGenerator)
        {
            this.materializingPipelineFinalizer = materializingPipelineFinalizer;
            this.nonMaterializingPipelineFinalizer = nonMaterializingPipelineFinalizer;
            this.changeTrackingPipelineFinalizer = changeTrackingPipelineFinalizer;
            this.viewFinalizer = viewFinalizer;
            this.finalSchemaProvider = finalSchemaProvider;
            this.hasProcessTimestamp = hasProcessTimestamp;
            this.warehouseProcessTimestampsRepositoryFactory = warehouseProcessTimestampsRepositoryFactory;
            this.pipelineSummaryProvider = pipelineSummaryProvider;
            this.processingContextFactory = processingContextFactory;
            this.stepTransformsPublisher = stepTransformsPublisher;
            this.timestampRepositoryFactory = timestampRepositoryFactory;
            this.warehousePreviewTablesRepositoryFactory = warehousePreviewTablesRepositoryFactory;
            this.pipelineWarehouseTableIds = pipelineWarehouseTableIds;
            this.processIncrementalLoadSettingsFactory = processIncrementalLoadSettingsFactory;
            this.warehouseTableMigrationHistoryRepositoryFactory = warehouseTableMigrationHistoryRepositoryFactory;
            this.processOptions = processOptions;
            this.tableIdGenerator = tableIdGenerator;
        }

        /// <summary>
        /// Views are published before the final schema, then the schema goes to the finalizer for
        /// the derived mode; only the change tracking finalizer also receives the model options,
        /// and the table finalizer is the only one not given the processing context.
        /// </summary>
        public void Publish(IProcessingContext processingContext, IPipeline pipeline, IWarehouseOperationContext warehouseContext, ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken)
        {
            viewFinalizer.PublishViews(processingContext, pipeline, warehouseContext, logger, cancellationToken);

            switch (pipeline.GetDerivedMaterializationMode())
            {
                case WarehouseMaterializationMode.Table:
                    {
                        materializingPipelineFinalizer.PublishFinalSchema(pipeline, warehouseContext, finalSchemaProvider.GetFinalSchema(pipeline, modelProcessOptions), logger, cancellationToken);
                        break;
                    }
                case WarehouseMaterializationMode.View:
                    {
                        nonMaterializingPipelineFinalizer.PublishFinalSchema(processingContext, pipeline, warehouseContext, finalSchemaProvider.GetFinalSchema(pipeline, modelProcessOptions), logger, cancellationToken);
                        break;
                    }
                case WarehouseMaterializationMode.TrackChanges:
                    {
                        changeTrackingPipelineFinalizer.PublishFinalSchema(processingContext, pipeline, warehouseContext, finalSchemaProvider.GetFinalSchema(pipeline, modelProcessOptions), modelProcessOptions, logger, cancellationToken);
                        break;
                    }
                // Any mode outside the three handled cases throws ArgumentOutOfRangeException,
                // after the views have already been published.
                default:
                    throw new ArgumentOutOfRangeException("GetDerivedMaterializationMode");
            }
        }

        /// <summary>
        /// Runs in a fixed order: the summary is computed before ClearSummary and written back only
        /// after the mode finalizer and SetLastProcessTime return, so an exception in between
        /// leaves ClearSummary done but neither the last process time nor the new summary written
        /// by this call.
        /// </summary>
        public void Finalize(IPipeline pipeline, IWarehouseOperationContext warehouseContext, MaterializeResultInfo materializeInfo, ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken)
        {
            // Built on the context's command executor, so the clear and the later summary write go
            // through the same executor as the other warehouse calls here.
            var warehousePreviewTablesRepository = warehousePreviewTablesRepositoryFactory.Create(warehouseContext.CommandExecutor);
            var warehouseTableId = pipeline.WarehouseTableId;
            // Only the table-mode finalizer receives the pre-table id, but it is resolved for
            // every mode.
            var warehousePreTableId = pipelineWarehouseTableIds.GetPreWarehouseTableId(pipeline);
            var processIncrementalLoadSettings = processIncrementalLoadSettingsFactory.CreateProcessIncrementalLoadSettings(pipeline, processOptions);
            var finalSchema = finalSchemaProvider.GetFinalSchema(pipeline, modelProcessOptions);
            var settingsSummary = SummarizeSettings(pipeline, cancellationToken);

            warehousePreviewTablesRepository.ClearSummary(warehouseTableId);

            // One timestamp is read here and reused for both the mode finalizer and the last
            // process time, so both record the same value.
            var timestamp = (WarehouseTimeStamp) hasProcessTimestamp.Get();

            // Runs before the mode-specific finalizer, whatever the mode.
            UpdateStepTransformViewTimestamps(pipeline, warehouseContext, processIncrementalLoadSettings, logger, cancellationToken);

            switch (pipeline.GetDerivedMaterializationMode())
            {
                case WarehouseMaterializationMode.Table:
                {
                    materializingPipelineFinalizer.FinalizeFinalSchema(pipeline, warehouseContext, finalSchema, warehousePreTableId,
                                                         timestamp, processIncrementalLoadSettings, materializeInfo, settingsSummary,
                                                         logger, cancellationToken);
                    break;
                }
                case WarehouseMaterializationMode.View:
                {
                    nonMaterializingPipelineFinalizer.FinalizeFinalSchema(pipeline, warehouseContext, finalSchema, timestamp,
                                                          processIncrementalLoadSettings, settingsSummary, logger, cancellationToken);
                    break;
                }
                case WarehouseMaterializationMode.TrackChanges:
                {
                    changeTrackingPipelineFinalizer.FinalizeFinalSchema(pipeline, warehouseContext, finalSchema, timestamp, processIncrementalLoadSettings,
                                                              materializeInfo, modelProcessOptions, settingsSummary, logger, cancellationToken);
                    break;
                }
                // An unknown mode throws only after the step timestamps were updated and the
                // summary was cleared.
                default:
                    throw new ArgumentOutOfRangeException("GetDerivedMaterializationMode");
            }

            // Reached only when the mode finalizer returned without throwing.
            SetLastProcessTime(warehouseTableId, timestamp, warehouseContext);

            warehousePreviewTablesRepository.SetPipelineSettingSummary(warehouseTableId, settingsSummary);
        }

        /// <summary>
        /// Writes the timestamp to the migration history for the given table, through a repository
        /// created on the context's executor.
        /// </summary>
        private void SetLastProcessTime(IWarehouseTableId warehouseTableId, WarehouseTimeStamp timestamp, IWarehouseOperationContext warehouseContext)
        {
            var migrationHistoryRepo = warehouseTableMigrationHistoryRepositoryFactory.CreateRepository(warehouseContext.CommandExecutor);
            migrationHistoryRepo.SetLastProcessTime(timestamp, warehouseTableId);
        }

        /// <summary>
        /// Works out the actual load type from the requested incremental load type and the stored
        /// timestamps. When schema binding is on, it stores per-pipeline timestamps; otherwise it
        /// republishes every step's transforms with that load type.
        /// </summary>
        private void UpdateStepTransformViewTimestamps(IPipeline pipeline, IWarehouseOperationContext warehouseContext,
                                                       ProcessIncrementalLoadSettings processIncrementalLoadSettings, ILogger logger,
                                                       CancellationToken cancellationToken)
        {
            var timeStampRepo = CreateWarehouseIncrementalLoadTimestampRepository(warehouseContext.CommandExecutor);
            // The requested IncrementalLoadType goes in, and the judge returns a three-way result
            // that the branches below switch on.
            var actualLoadType = new ActualLoadTypeJudge(timeStampRepo, tableIdGenerator).GetActualLoadType(pipeline, processIncrementalLoadSettings.IncrementalLoadType, cancellationToken);

            // A global switch: when enabled, no step transforms are republished here and only
            // process timestamps are stored.
            if (ModellerCoreSwitch.SchemaBinding.Enabled)
            {
                var processTimestamps = warehouseProcessTimestampsRepositoryFactory.Create(warehouseContext.CommandExecutor);

                // A full load stores no time, while add-and-update and add-only loads store their
                // LastProcessTime under the matching IncrementalLoadType.
                actualLoadType.Switch(
                        fullLoad => { processTimestamps.SetFullLoad(pipeline); },
                        addAndUpdate => { processTimestamps.SetIncrementalTimestamp(pipeline, IncrementalLoadType.AddAndUpdate, addAndUpdate.LastProcessTime); },
                        addOnly => { processTimestamps.SetIncrementalTimestamp(pipeline, IncrementalLoadType.Add, addOnly.LastProcessTime); });
            }
            else
            {
                // A single publish context is shared by all steps, published in the order
                // pipeline.Steps yields them.
                var publishContext = processingContextFactory.CreateContextForPublish(pipeline);
                pipeline.Steps.ForEach(s => { stepTransformsPublisher.Publish(publishContext, pipeline, s, warehouseContext, actualLoadType, logger, cancellationToken); }); 
            }
        }

        /// <summary>
        /// Each call creates a new repository on the given executor.
        /// </summary>
        private IWarehouseIncrementalLoadTimestampRepository CreateWarehouseIncrementalLoadTimestampRepository(IWarehouseCommandExecutor executor)
        {
            return timestampRepositoryFactory.CreateRepository(executor);
        }

        /// <summary>
        /// Delegates to the summary provider, passing on the caller's cancellation token.
        /// </summary>
        private PipelineSettingSummary SummarizeSettings(IPipeline pipeline, CancellationToken cancellationToken)
        {
            return pipelineSummaryProvider.SummarizeSettings(pipeline, cancellationToken);
        }
    }
}

/*
 * Publishes a pipeline to the warehouse and later finalizes its materialized result, running both
 * through a retry runner. Publishing first judges the actual load type, then publishes loaders,
 * records load timestamps when the SchemaBinding switch is on, publishes every step and lastly the
 * finalizer. All of these share one processing context and the warehouse operation context's
 * command executor. The retried delegate holds the whole sequence, so a repeated attempt starts
 * again from the load-type judgement with a fresh context.
 */
using System.Threading;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Processing
{
    internal class PipelineWorker : IPipelineWorker
    {
        private readonly IPipelineFinalizer pipelineFinalizer;
        private readonly IProcessingContextFactory processingContextFactory;
        private readonly IDataMigrationRetryableOperationRunner retryableOperationRunner;
        private readonly ILoaderPublisher loaderPublisher;
        private readonly IStepPublisher stepPublisher;
        private readonly IProcessIncrementalLoadSettingsFactory processIncrementalLoadSettingsFactory;
        /// <summary>
        /// Its CommandExecutor backs both timestamp repositories, and the context itself goes to
        /// every step publish and to the finalizer.
        /// </summary>
        private readonly IWarehouseOperationContext warehouseOperationContext;
        private readonly IWarehouseIncrementalLoadTimestampRepositoryFactory warehouseIncrementalLoadTimestampRepositoryFactory;
        private readonly IWarehouseProcessTimestampsRepositoryFactory warehouseProcessTimestampsRepositoryFactory;
        /// <summary>
        /// Used only to derive the requested incremental load settings for a pipeline.
        /// </summary>
        private readonly ProcessOptions processOptions;
        private readonly IProcessTableIdGenerator tableIdGenerator;

        public PipelineWorker(IPipelineFinalizer pipelineFinalizer,
            IProcessingContextFactory processingContextFactory,
            IDataMigrationRetryableOperationRunner retryableOperationRunner,
            ILoaderPublisher loaderPublisher,
            IStepPublisher stepPublisher,
            IProcessIncrementalLoadSettingsFactory processIncrementalLoadSettingsFactory,
            IWarehouseOperationContext warehouseOperationContext,
            IWarehouseIncrementalLoadTimestampRepositoryFactory warehouseIncrementalLoadTimestampRepositoryFactory,
            IWarehouseProcessTimestampsRepositoryFactory warehouseProcessTimestampsRepositoryFactory,
            ProcessOptions processOptions,
            IProcessTableIdGenerator tableIdGenerator)
        {
            this.pipelineFinalizer = pipelineFinalizer;
            this.processingContextFactory = processingContextFactory;
            this.retryableOperationRunner = retryableOperationRunner;
            this.loaderPublisher = loaderPublisher;
            this.stepPublisher = stepPublisher;
            this.processIncrementalLoadSettingsFactory = processIncrementalLoadSettingsFactory;
            this.warehouseOperationContext = warehouseOperationContext;
            this.warehouseIncrementalLoadTimestampRepositoryFactory = warehouseIncrementalLoadTimestampRepositoryFactory;
            this.warehouseProcessTimestampsRepositoryFactory = warehouseProcessTimestampsRepositoryFactory;
            this.processOptions = processOptions;
            this.tableIdGenerator = tableIdGenerator;
        }

        public void Publish(IPipeline pipeline, ILogger logger, ModelProcessOptions modelProcessOptions, CancellationToken cancellationToken)
        {
            // The context InnerPublish returns is not passed on; Publish returns void.
            retryableOperationRunner.RunWithRetry(ct => { InnerPublish(pipeline, modelProcessOptions, logger, ct); }, logger, cancellationToken);
        }

        private IProcessingContext InnerPublish(IPipeline pipeline, ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken)
        {
            // Judged before anything is published, and the same value drives both the timestamp
            // record and every step publish.
            var actualLoadType = GetActualLoadType(pipeline, cancellationToken);
            // A new context is created per call, so each attempt gets its own.
            var context = processingContextFactory.CreateContextForPublish(pipeline);

            loaderPublisher.Publish(pipeline, context, modelProcessOptions, logger, cancellationToken);

            // Timestamps are recorded only when the SchemaBinding switch is enabled; otherwise the
            // load type reaches only the steps.
            if (ModellerCoreSwitch.SchemaBinding.Enabled)
            {
                var loadTimestampsRepository = warehouseProcessTimestampsRepositoryFactory.Create(warehouseOperationContext.CommandExecutor);
                // A full load marks the pipeline as fully loaded; the add-and-update and add-only
                // cases store their LastProcessTime under IncrementalLoadType.AddAndUpdate or
                // IncrementalLoadType.Add.
                actualLoadType.Switch(fullLoad =>
                {
                    loadTimestampsRepository.SetFullLoad(pipeline);
                },
                    addAndUpdate =>
                    {
                        loadTimestampsRepository.SetIncrementalTimestamp(pipeline, IncrementalLoadType.AddAndUpdate, addAndUpdate.LastProcessTime);
                    },
                    addOnly =>
                    {
                        loadTimestampsRepository.SetIncrementalTimestamp(pipeline, IncrementalLoadType.Add, addOnly.LastProcessTime);
                    });
            }

            // Steps are published after the loaders, in the order pipeline.Steps yields them, each
            // with the same context and load type.
            pipeline.Steps.ForEach(s =>
            {
                stepPublisher.Publish(context, pipeline, s, warehouseOperationContext, actualLoadType, modelProcessOptions, logger, cancellationToken);
            });

            // The finalizer publishes last, after every step.
            pipelineFinalizer.Publish(context, pipeline, warehouseOperationContext, modelProcessOptions, logger, cancellationToken);

            return context;
        }

        public void MaterializeResult(IPipeline pipeline, MaterializeResultInfo materializeInfo, ILogger logger, ModelProcessOptions modelProcessOptions, CancellationToken cancellationToken)
        {
            // Finalization is retried as a unit through the same runner as publishing.
            retryableOperationRunner.RunWithRetry(ct =>
            {
                InnerMaterializeResult(pipeline, materializeInfo, logger, modelProcessOptions, ct); 
            }, logger, cancellationToken);
        }

        private void InnerMaterializeResult(IPipeline pipeline, MaterializeResultInfo materializeInfo, ILogger logger, ModelProcessOptions modelProcessOptions, CancellationToken cancellationToken)
        {
            pipelineFinalizer.Finalize(pipeline, warehouseOperationContext, materializeInfo, modelProcessOptions, logger, cancellationToken);
        }

        /// <summary>
        /// Builds a timestamp repository over the shared command executor and the requested
        /// incremental load type from the pipeline and processOptions, then asks a new
        /// ActualLoadTypeJudge which load type to apply.
        /// </summary>
        private ActualLoadType GetActualLoadType(IPipeline pipeline, CancellationToken cancellationToken)
        {
           var repository = warehouseIncrementalLoadTimestampRepositoryFactory.CreateRepository(warehouseOperationContext.CommandExecutor);
            var modelProcessSettings = processIncrementalLoadSettingsFactory.CreateProcessIncrementalLoadSettings(pipeline, processOptions);
            return new ActualLoadTypeJudge(repository, tableIdGenerator).GetActualLoadType(pipeline, modelProcessSettings.IncrementalLoadType, cancellationToken);
        }
    }
}

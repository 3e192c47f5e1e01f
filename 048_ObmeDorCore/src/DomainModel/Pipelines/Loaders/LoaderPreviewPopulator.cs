/*
 * Fills a preview context for a pipeline by dispatching on its loader kind. PopulatePreview first
 * pushes the pipeline's display name as a PipelineName log property. It then calls
 * pipeline.Match<Task> with one handler for each of six loader kinds, and each handler passes the
 * preview context, warehouse operation context and cancellation token to that kind's populator.
 * Only the data-source table, data-source query and warehouse query populators get the
 * useProcessedDataIfAvailable flag; the date-settings, data-entry and from-pipeline populators
 * never see it.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Serilog.Context;
using Serilog.Core.Enrichers;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class LoaderPreviewPopulator : ILoaderPreviewPopulator
    {
        private readonly FromDataSourceTableLoaderPreviewPopulator _fromDataSourceTableLoaderPreviewPopulator;

        private readonly FromDataSourceQueryLoaderPreviewPopulator _fromDataSourceQueryLoaderPreviewPopulator;

        private readonly FromDateSettingsLoaderPreviewPopulator _fromDateSettingsLoaderPreviewPopulator;

        private readonly FromDataEntryLoaderPreviewPopulator _fromDataEntryLoaderPreviewPopulator;

        private readonly FromPipelineLoaderPreviewPopulator _fromPipelineLoaderPreviewPopulator;

        private readonly FromWarehouseQueryLoaderPreviewPopulator _fromWarehouseQueryLoaderPreviewPopulator;

        public LoaderPreviewPopulator(
            FromDataSourceTableLoaderPreviewPopulator fromDataSourceTableLoaderPreviewPopulator,
            FromDataSourceQueryLoaderPreviewPopulator fromDataSourceQueryLoaderPreviewPopulator,
            FromDateSettingsLoaderPreviewPopulator fromDateSettingsLoaderPreviewPopulator,
            FromDataEntryLoaderPreviewPopulator fromDataEntryLoaderPreviewPopulator,
            FromPipelineLoaderPreviewPopulator fromPipelineLoaderPreviewPopulator,
            FromWarehouseQueryLoaderPreviewPopulator fromWarehouseQueryLoaderPreviewPopulator)
        {
            _fromDataSourceTableLoaderPreviewPopulator = fromDataSourceTableLoaderPreviewPopulator;
            _fromDataSourceQueryLoaderPreviewPopulator = fromDataSourceQueryLoaderPreviewPopulator;
            _fromDateSettingsLoaderPreviewPopulator = fromDateSettingsLoaderPreviewPopulator;
            _fromDataEntryLoaderPreviewPopulator = fromDataEntryLoaderPreviewPopulator;
            _fromPipelineLoaderPreviewPopulator = fromPipelineLoaderPreviewPopulator;
            _fromWarehouseQueryLoaderPreviewPopulator = fromWarehouseQueryLoaderPreviewPopulator;
        }

        public async Task PopulatePreview(
            IPipeline pipeline, bool useProcessedDataIfAvailable,
            IPreviewContext context, IWarehouseOperationContext warehouseOperationContext, CancellationToken cancellationToken)
        {
            // Disposing the pushed property removes it again. Because the using block encloses the
            // await, log events written while the populator runs carry PipelineName, including
            // those after the await resumes. Serilog's LogContext follows the async flow, so this
            // holds even when the continuation runs on another thread.
            using (LogContext.Push(new PropertyEnricher("PipelineName", pipeline.Name.Display.Value)))
            {
                // Only the data-source table branch returns the populator's own Task. The other
                // five call their populator and return Task.CompletedTask, so every handler yields
                // the Task that Match<Task> expects. ConfigureAwait(false) lets the continuation
                // run without the captured synchronization context.
                await pipeline.Match<Task>(
                    dataSourceTablePipeline => _fromDataSourceTableLoaderPreviewPopulator.Populate(dataSourceTablePipeline, useProcessedDataIfAvailable, context, warehouseOperationContext, cancellationToken),
                    dataSourceQueryPipeline =>
                    {
                        _fromDataSourceQueryLoaderPreviewPopulator.Populate(dataSourceQueryPipeline, useProcessedDataIfAvailable, context, warehouseOperationContext, cancellationToken);
                        return Task.CompletedTask;
                    },
                    datePipeline =>
                    {
                        _fromDateSettingsLoaderPreviewPopulator.Populate(datePipeline, context, warehouseOperationContext, cancellationToken);
                        return Task.CompletedTask;
                    },
                    dataEntryPipeline =>
                    {
                        _fromDataEntryLoaderPreviewPopulator.Populate(dataEntryPipeline, context, warehouseOperationContext, cancellationToken);
                        return Task.CompletedTask;
                    },
                    fromPipelinePipeline =>
                    {
                        _fromPipelineLoaderPreviewPopulator.Populate(fromPipelinePipeline, context, warehouseOperationContext, cancellationToken);
                        return Task.CompletedTask;
                    },
                    warehouseQueryPipeline =>
                    {
                        _fromWarehouseQueryLoaderPreviewPopulator.Populate(warehouseQueryPipeline, useProcessedDataIfAvailable, context, warehouseOperationContext, cancellationToken);
                        return Task.CompletedTask;
                    }
                ).ConfigureAwait(false);
            }
        }
    }
}

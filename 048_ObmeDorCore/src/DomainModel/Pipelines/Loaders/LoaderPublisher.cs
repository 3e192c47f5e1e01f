/*
 * Publishes a pipeline by handing it to the publisher for its loader kind. Publish calls
 * pipeline.Switch with one handler for each of six kinds. Each handler forwards the typed pipeline
 * with the processing context, logger and cancellation token, and the whole call runs
 * synchronously with no result.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class LoaderPublisher : ILoaderPublisher
    {
        private readonly IFromDataSourceTableLoaderPublisher _fromDataSourceTableLoaderPublisher;

        private readonly IFromDataSourceQueryLoaderPublisher _fromDataSourceQueryLoaderPublisher;

        private readonly IFromDateSettingsLoaderPublisher _fromDateSettingsLoaderPublisher;

        private readonly IFromDataEntryLoaderPublisher _fromDataEntryLoaderPublisher;

        private readonly IFromPipelineLoaderPublisher _fromPipelineLoaderPublisher;

        private readonly IFromWarehouseQueryLoaderPublisher _fromWarehouseQueryLoaderPublisher;

        public LoaderPublisher(
            IFromDataSourceTableLoaderPublisher fromDataSourceTableLoaderPublisher,
            IFromDataSourceQueryLoaderPublisher fromDataSourceQueryLoaderPublisher,
            IFromDateSettingsLoaderPublisher fromDateSettingsLoaderPublisher,
            IFromDataEntryLoaderPublisher fromDataEntryLoaderPublisher,
            IFromPipelineLoaderPublisher fromPipelineLoaderPublisher,
            IFromWarehouseQueryLoaderPublisher fromWarehouseQueryLoaderPublisher)
        {
            _fromDataSourceTableLoaderPublisher = fromDataSourceTableLoaderPublisher;
            _fromDataSourceQueryLoaderPublisher = fromDataSourceQueryLoaderPublisher;
            _fromDateSettingsLoaderPublisher = fromDateSettingsLoaderPublisher;
            _fromDataEntryLoaderPublisher = fromDataEntryLoaderPublisher;
            _fromPipelineLoaderPublisher = fromPipelineLoaderPublisher;
            _fromWarehouseQueryLoaderPublisher = fromWarehouseQueryLoaderPublisher;
        }

        /// <summary>
        /// ModelProcessOptions goes only to the table, query, date-settings and data-entry
        /// publishers. The from-pipeline and warehouse-query publishers are called without it, so
        /// model options can affect only those four kinds.
        /// </summary>
        public void Publish(IPipeline pipeline, IProcessingContext context, ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken)
        {
            // The lambdas are positional, so each must sit at the position Switch gives its loader
            // kind. Here they follow the same order as the Match call in LoaderPreviewPopulator:
            // table, query, date settings, data entry, from-pipeline, warehouse query.
            pipeline.Switch(dataSourceTablePipeline => _fromDataSourceTableLoaderPublisher.Publish(dataSourceTablePipeline, context, modelProcessOptions, logger, cancellationToken),
                dataSourceQueryPipeline => _fromDataSourceQueryLoaderPublisher.Publish(dataSourceQueryPipeline, context, modelProcessOptions, logger, cancellationToken),
                dateSettingsPipeline => _fromDateSettingsLoaderPublisher.Publish(dateSettingsPipeline, context, modelProcessOptions, logger, cancellationToken),
                dataEntryPipeline => _fromDataEntryLoaderPublisher.Publish(dataEntryPipeline, context, modelProcessOptions, logger, cancellationToken),
                fromPipelinePipeline => _fromPipelineLoaderPublisher.Publish(fromPipelinePipeline, context, logger, cancellationToken),
                warehouseQueryPipeline => _fromWarehouseQueryLoaderPublisher.Publish(warehouseQueryPipeline, context, logger, cancellationToken));
        }
    }
}

/*
 * Creates the staging-table publish job for a table-loader pipeline. It combines the publisher and
 * context factory captured by the primary constructor with the pipeline and options given to each
 * call, and each call returns a new job.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class PublishLoaderJobFactory(IFromDataSourceTableLoaderPublisher fromDataSourceTableLoaderPublisher,
                                     IProcessingContextFactory processingContextFactory) : IPublishLoaderJobFactory
{
    public IPublishLoaderJob Create(IPipeline<IFromDataSourceTableLoader> pipeline, ModelProcessOptions modelProcessOptions) =>
            new AddAndRemoveCompositeStagingTablesJob(pipeline, fromDataSourceTableLoaderPublisher, processingContextFactory, modelProcessOptions);
}

/*
 * Publishes the staging table of a pipeline whose loader reads from a data source query. Publish
 * first gathers what it needs from injected services: the operation context's command executor,
 * the pipeline's staging table repository, the schema built for staging and the valid staging
 * indexes. It then hands them to a new LoaderWithStagingTablePublisher, which publishes under an
 * id derived from the pipeline name. The same executor is given to both the table repository and
 * the publisher.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

public class FromDataSourceQueryLoaderPublisher : IFromDataSourceQueryLoaderPublisher
{
    private readonly IWarehouseOperationContext warehouseOperationContext;
    private readonly IPipelineWarehouseIndexes warehouseIndexes;
    private readonly ISourceLoadRepositoryFactory sourceLoadRepositoryFactory;
    private readonly IWarehouseSchemaBuilder warehouseSchemaBuilder;
    private readonly TableRepositoryFactory tableRepositoryFactory;
    private readonly IOptimizeForWarehouseReportingProvider warehouseReportingProvider;

    public FromDataSourceQueryLoaderPublisher(IWarehouseOperationContext warehouseOperationContext, IPipelineWarehouseIndexes warehouseIndexes,
        ISourceLoadRepositoryFactory sourceLoadRepositoryFactory, IWarehouseSchemaBuilder warehouseSchemaBuilder,
        TableRepositoryFactory tableRepositoryFactory, IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
    {
        this.warehouseOperationContext = warehouseOperationContext;
        this.warehouseIndexes = warehouseIndexes;
        this.sourceLoadRepositoryFactory = sourceLoadRepositoryFactory;
        this.warehouseSchemaBuilder = warehouseSchemaBuilder;
        this.tableRepositoryFactory = tableRepositoryFactory;
        warehouseReportingProvider = optimizeForWarehouseReportingProvider;
    }

    public void Publish(IPipeline<IFromDataSourceQueryLoader> pipeline, IProcessingContext context, ModelProcessOptions modelProcessOptions, ILogger logger,
        CancellationToken cancellationToken)
    {
        var executor = warehouseOperationContext.CommandExecutor;
        var stagingTable = tableRepositoryFactory.Create(pipeline, executor).StagingTableRepository;
        var stagingSchema = pipeline.Loader.StagingSchema;
        // The final schema comes from the staging schema's columns plus the loader's keys, shaped
        // by the model process options.
        var finalTableSchema = warehouseSchemaBuilder.BuildForStaging(stagingSchema.Columns, pipeline.Loader.Keys, modelProcessOptions);
        // Only the indexes that the index service judges valid for this staging schema, given the
        // reporting optimisation provider, are passed on.
        var stagingIndexes = GetIndexes(pipeline, stagingSchema);
        var publisher = new LoaderWithStagingTablePublisher(executor, stagingTable, sourceLoadRepositoryFactory);
        // The target id is taken from the processing context's pipeline name, not from the
        // pipeline object.
        publisher.Publish(new LoaderFinalStagingTableId((string)context.PipelineName), finalTableSchema, stagingIndexes, logger, cancellationToken);
    }

    private IEnumerable<Warehouse.WarehouseIndex> GetIndexes(IPipeline<IFromDataSourceQueryLoader> pipeline, IPipelineTableSchema stagingSchema)
        => warehouseIndexes.ValidStagingIndexes(pipeline, stagingSchema, warehouseReportingProvider);
}

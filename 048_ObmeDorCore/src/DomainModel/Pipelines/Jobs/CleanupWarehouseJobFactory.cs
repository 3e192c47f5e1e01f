/*
 * Builds cleanup-warehouse jobs by joining long-lived services with inputs from each run. The
 * constructor receives the retry runner, many table repository factories, the relationship dropper
 * and the process table id generator, and only keeps them. Create adds the model, the operation
 * context, the supplier ids provider and the process options, and hands all of them to one new
 * CleanupWarehouseJob. No service is called here, so each service is first used inside the job
 * this factory builds.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <summary>
/// SingleInstance is given without As, so the container registers this factory under its concrete
/// type. Callers depend on the class itself, whereas CleanWarehouseRelationshipsJobFactory is
/// reached through an interface.
/// </summary>
[SingleInstance]
public class CleanupWarehouseJobFactory
{
    private readonly IDataMigrationRetryableOperationRunner retryableOperationRunner;
    private readonly IPipelinePublishedWarehouseTablesRepositoryFactory pipelinePublishedWarehouseTablesRepositoryFactory;
    private readonly IPublishedWarehouseIncrementalTablesRepositoryFactory publishedWarehouseIncrementalTablesRepositoryFactory; 
    private readonly IPublishedStagingTablesRepositoryFactory publishedStagingTablesRepositoryFactory;
    private readonly IPublishedStagingIncrementalTablesRepositoryFactory publishedStagingIncrementalTablesRepositoryFactory;
    private readonly IWarehouseProcessTimestampsRepositoryFactory warehouseProcessTimestampsFactory;
    private readonly IPublishedRestTablesRepositoryFactory publishedRestTablesRepositoryFactory;
    private readonly IPublishedForecastingTablesRepositoryFactory publishedForecastingTablesRepositoryFactory;
    private readonly IPublishedHistoryTablesRepositoryFactory publishedHistoryTablesRepositoryFactory;
    private readonly IPublishedWarehouseRelationshipDropper publishedWarehouseRelationshipDropper;
    private readonly IProcessTableIdGenerator processTableIdGenerator;

    /// <summary>
    /// Only stores references and does no validation. A problem with any dependency therefore
    /// surfaces when a created job uses it, not when this factory is constructed.
    /// </summary>
    public CleanupWarehouseJobFactory(IDataMigrationRetryableOperationRunner retryableOperationRunner, IPipelinePublishedWarehouseTablesRepositoryFactory pipelinePublishedWarehouseTablesRepositoryFactory, 
        IPublishedWarehouseIncrementalTablesRepositoryFactory publishedWarehouseIncrementalTablesRepositoryFactory, IPublishedStagingTablesRepositoryFactory publishedStagingTablesRepositoryFactory, 
        IPublishedStagingIncrementalTablesRepositoryFactory publishedStagingIncrementalTablesRepositoryFactory, IWarehouseProcessTimestampsRepositoryFactory warehouseProcessTimestampsFactory, 
        IPublishedRestTablesRepositoryFactory publishedRestTablesRepositoryFactory, IPublishedForecastingTablesRepositoryFactory publishedForecastingTablesRepositoryFactory, 
        IPublishedHistoryTablesRepositoryFactory publishedHistoryTablesRepositoryFactory, IPublishedWarehouseRelationshipDropper publishedWarehouseRelationshipDropper, IProcessTableIdGenerator processTableIdGenerator)
    {
        this.retryableOperationRunner = retryableOperationRunner;
        this.pipelinePublishedWarehouseTablesRepositoryFactory = pipelinePublishedWarehouseTablesRepositoryFactory;
        this.publishedWarehouseIncrementalTablesRepositoryFactory = publishedWarehouseIncrementalTablesRepositoryFactory;
        this.publishedStagingTablesRepositoryFactory = publishedStagingTablesRepositoryFactory;
        this.publishedStagingIncrementalTablesRepositoryFactory = publishedStagingIncrementalTablesRepositoryFactory;
        this.warehouseProcessTimestampsFactory = warehouseProcessTimestampsFactory;
        this.publishedRestTablesRepositoryFactory = publishedRestTablesRepositoryFactory;
        this.publishedForecastingTablesRepositoryFactory = publishedForecastingTablesRepositoryFactory;
        this.publishedHistoryTablesRepositoryFactory = publishedHistoryTablesRepositoryFactory;
        this.publishedWarehouseRelationshipDropper = publishedWarehouseRelationshipDropper;
        this.processTableIdGenerator = processTableIdGenerator;
    }

    /// <summary>
    /// The four parameters are the inputs specific to each run. They are not cached, so successive
    /// calls with different models or options give independent jobs that still share the same
    /// underlying services.
    /// </summary>
    public ICleanupWarehouseJob Create(IReadOnlyModel model, IWarehouseOperationContext warehouseOperationContext,
        ILoaderDataSupplierIdsProvider loaderDataSupplierIdsProvider, ProcessOptions processOptions)
    {
        // Arguments are positional and must follow CleanupWarehouseJob's constructor order. The
        // per-call supplier ids provider and process options sit between the shared services, so a
        // reordering there must be mirrored here.
        return new CleanupWarehouseJob(model, retryableOperationRunner, warehouseOperationContext, pipelinePublishedWarehouseTablesRepositoryFactory, publishedWarehouseIncrementalTablesRepositoryFactory,
            publishedStagingTablesRepositoryFactory, publishedStagingIncrementalTablesRepositoryFactory, warehouseProcessTimestampsFactory, publishedRestTablesRepositoryFactory, publishedForecastingTablesRepositoryFactory,
            publishedHistoryTablesRepositoryFactory, loaderDataSupplierIdsProvider, publishedWarehouseRelationshipDropper, processOptions, processTableIdGenerator);
    }
}

/*
 * Builds clean-warehouse-relationships jobs. The container supplies one shared retry runner and
 * one relationship dropper, and each CreateJob call pairs them with the caller's model and
 * warehouse operation context in a new job.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <summary>
/// Registered as a single shared instance that is exposed only through its interface, so consumers
/// must ask for ICleanWarehouseRelationshipsJobFactory.
/// </summary>
[SingleInstance(As = new[] { typeof(ICleanWarehouseRelationshipsJobFactory) })]
public class CleanWarehouseRelationshipsJobFactory : ICleanWarehouseRelationshipsJobFactory
{
    private readonly IDataMigrationRetryableOperationRunner retryableOperationRunner;
    private readonly IPublishedWarehouseRelationshipDropper publishedWarehouseRelationshipDropper;

    public CleanWarehouseRelationshipsJobFactory(IDataMigrationRetryableOperationRunner retryableOperationRunner, IPublishedWarehouseRelationshipDropper publishedWarehouseRelationshipDropper)
    {
        this.retryableOperationRunner = retryableOperationRunner;
        this.publishedWarehouseRelationshipDropper = publishedWarehouseRelationshipDropper;
    }

    // Returns a fresh job on every call and stores nothing per call, so jobs built for different
    // models do not share state through this factory.
    public ICleanWarehouseRelationshipsJob CreateJob(IReadOnlyModel model, IWarehouseOperationContext warehouseOperationContext)
    {
        return new CleanWarehouseRelationshipsJob(model, retryableOperationRunner, warehouseOperationContext, publishedWarehouseRelationshipDropper);
    }
}

/*
 * Builds an ApplyCollationJob out of three newly created sub-jobs. The drop-warehouse job and the
 * initialize-warehouse job share the injected warehouse operation context. The
 * clear-warehouse-info job works over the resource repository and the published model resource
 * provider. The initialize job is not constructed here: the injected factory builds it from the
 * model.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper.Warehouse;
using ObmeDor.UI.Processing;

namespace ObmeDor.UI.Jobs;

/// <summary>
/// A new instance is resolved for each dependency, and it is exposed only as
/// IApplyCollationJobFactory, so consumers must request that interface.
/// </summary>
[InstancePerDependency(As = new[] { typeof(IApplyCollationJobFactory) })]
public class ApplyCollectionJobFactory : IApplyCollationJobFactory
{
    private readonly IReadOnlyModel model;
    private readonly IWarehouseOperationContext warehouseOperationContext;
    private readonly IInitializeWarehouseJobFactory initializeWarehouseJobFactory;
    private readonly IResourceRepository resourceRepository;
    private readonly IPublishedModelResourceProvider publishedModelResourceProvider;

    public ApplyCollectionJobFactory(
        IReadOnlyModel model,
        IWarehouseOperationContext warehouseOperationContext,
        IInitializeWarehouseJobFactory initializeWarehouseJobFactory,
        IResourceRepository resourceRepository,
        IPublishedModelResourceProvider publishedModelResourceProvider)
    {
        this.model = model;
        this.warehouseOperationContext = warehouseOperationContext;
        this.initializeWarehouseJobFactory = initializeWarehouseJobFactory;
        this.resourceRepository = resourceRepository;
        this.publishedModelResourceProvider = publishedModelResourceProvider;
    }

    // Each call creates new job objects; nothing is cached between calls.
    public ApplyCollationJob CreateApplyCollationJob()
    {
        var dropWarehouseJob = new DropWarehouseJob(this.warehouseOperationContext);
        var initializeWarehouseJob = this.initializeWarehouseJobFactory.CreateInitializeWarehouseJob(this.model, this.warehouseOperationContext);
        var clearWarehouseInfoJob =
            new ClearWarehouseInfoJob(this.resourceRepository, this.publishedModelResourceProvider);
        return new ApplyCollationJob(dropWarehouseJob, initializeWarehouseJob, clearWarehouseInfoJob);
    }
}

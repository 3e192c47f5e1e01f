/*
 * Builds PublishODataModelRolesJob instances. Each job combines the role-mapping repository
 * factory, injected once into this single-instance factory, with the model security factory and
 * warehouse operation context supplied on each Create call.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Security;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

[SingleInstance]
public class PublishODataModelRolesJobFactory
{
    private readonly IODataModelRoleMappingRepositoryFactory _oDataModelRoleMappingRepositoryFactory;

    public PublishODataModelRolesJobFactory(IODataModelRoleMappingRepositoryFactory oDataModelRoleMappingRepositoryFactory)
    {
        _oDataModelRoleMappingRepositoryFactory = oDataModelRoleMappingRepositoryFactory;
    }

    public PublishODataModelRolesJob Create(
        IODataModelSecurityFactory modelSecurityFactory,
        IWarehouseOperationContext warehouseOperationContext)
    {
        // A new job is built per call; only the repository factory is shared between jobs.
        return new PublishODataModelRolesJob(
            modelSecurityFactory,
            _oDataModelRoleMappingRepositoryFactory,
            warehouseOperationContext);
    }
}

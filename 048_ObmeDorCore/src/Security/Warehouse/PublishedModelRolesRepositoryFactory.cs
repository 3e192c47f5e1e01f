/*
 * Autofac registers one shared factory as IPublishedModelRolesRepositoryFactory, and each Create
 * call returns a new repository bound to the executor passed in.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Security.Warehouse;

/// <summary>
/// Create a new instance of <see cref="IPublishedModelRolesRepository"/>.
/// </summary>
[SingleInstance(As = [typeof(IPublishedModelRolesRepositoryFactory)])]
public class PublishedModelRolesRepositoryFactory : IPublishedModelRolesRepositoryFactory
{
    public IPublishedModelRolesRepository Create(IWarehouseCommandExecutor commandExecutor)
    {
        return new PublishedModelRolesRepository(commandExecutor);
    }
}

/*
 * Creates connection providers that bind a warehouse connection to a database owner. All of them
 * reuse the one injected command executor factory.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Warehouse.MsSqlServer;

[SingleInstance(As = new[] { typeof(IMsSqlServerWarehouseConnectionProviderFactory) })]
class MsSqlServerWarehouseConnectionProviderFactory : IMsSqlServerWarehouseConnectionProviderFactory
{
    private readonly MsSqlServerWarehouseCommandExecutorFactory _commandExecutorFactory;

    public MsSqlServerWarehouseConnectionProviderFactory(MsSqlServerWarehouseCommandExecutorFactory commandExecutorFactory)
    {
        _commandExecutorFactory = commandExecutorFactory;
    }

    // The owner's id is explicitly converted to a Guid, which becomes the owner id passed to every
    // executor the provider creates.
    public IWarehouseConnectionProvider Create(IReadOnlyDatabaseOwner owner, MsSqlServerWarehouseConnectionInfo warehouseConnectionInfo) => new MsSqlServerWarehouseConnectionProvider(warehouseConnectionInfo, (Guid)owner.Id, _commandExecutorFactory);
}

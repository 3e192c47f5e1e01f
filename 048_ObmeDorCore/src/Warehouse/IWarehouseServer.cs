/*
 * Describes a warehouse server: its capabilities, its name checker factory and the status of its
 * last connection attempt. For a given database owner, it also builds a connection provider and a
 * table id resolver.
 */
using ObmeDor.Core.Actions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Warehouse
{
    public interface IWarehouseServer
    {
        IModelNameCheckerFactory NameCheckerFactory { get; }
        /// <summary>
        /// Executors for this owner come from the returned provider's CreateCommandExecutor.
        /// </summary>
        IWarehouseConnectionProvider CreateWarehouseConnectionProvider(IReadOnlyDatabaseOwner owner);
        IWarehouseCapabilities Capabilities { get; }
        INamedTableIdResolver CreateTableIdResolver(IReadOnlyDatabaseOwner databaseOwner);
        ActionResult LastKnownConnectionStatus { get; }
        bool WasLastConnectionAttemptSuccessful { get; }
        bool IsConnectionStatusFresh { get; }
    }
}

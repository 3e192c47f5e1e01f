/*
 * Decides the full-load reason for a data entry staging materialization, using a warehouse command
 * executor and a cancellation token.
 */
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IFromDataEntryFullLoadReasonProvider
{
    IFullLoadReason GetFullLoadReason(
        IStagingTableMaterializationDefinition materializationDefinition,
        IWarehouseCommandExecutor commandExecutor,
        CancellationToken cancellationToken);
}

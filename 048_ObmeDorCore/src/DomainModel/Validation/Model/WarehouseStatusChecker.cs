/*
 * Reports the warehouse's ownership, initialization and version by asking it once, on the first
 * read of WarehouseStatus, through a command executor from the connection provider. The result is
 * cached by a Lazy, so every later read returns the same WarehouseStatus without contacting the
 * warehouse again. A WarehouseException is turned into a status that carries only the latest
 * version and the error message. Any other exception escapes, and the default Lazy mode caches it
 * and rethrows it on later reads.
 */
using System;
using System.Threading;
using Pelvazo.Attributes;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Validation.Model
{
    [NoAutomaticRegistration]
    public class WarehouseStatusChecker : IWarehouseStatusChecker
    {
        private readonly IWarehouseConnectionProvider _warehouseConnectionProvider;
        private readonly Lazy<WarehouseStatus> _warehouseStatus;

        public WarehouseStatusChecker(IWarehouseConnectionProvider warehouseConnectionProvider)
        {
            _warehouseConnectionProvider = warehouseConnectionProvider;
            // The check is deferred so that constructing the checker never touches the warehouse;
            // it runs at most once per instance, even with concurrent readers.
            _warehouseStatus = new Lazy<WarehouseStatus>(CheckWarehouseStatus);
        }

        public WarehouseStatus WarehouseStatus => _warehouseStatus.Value;

        private WarehouseStatus CheckWarehouseStatus()
        {
            using (var executor = _warehouseConnectionProvider.CreateCommandExecutor())
            {
                try
                {
                    // CancellationToken.None means this call cannot be cancelled from here; a slow
                    // warehouse blocks the first reader of WarehouseStatus.
                    var status = executor.GetWarehouseStatus(CancellationToken.None);
                    return new WarehouseStatus(
                        status.OwnershipStatus,
                        status.IsInitialized,
                        status.WarehouseVersion,
                        executor.LatestWarehouseVersion,
                        null);
                }
                catch (WarehouseException exception)
                {
                    // The failure status still reads LatestWarehouseVersion, which is safe because
                    // the executor is disposed only when the using block ends after this return.
                    return new WarehouseStatus(
                        null,
                        null,
                        null,
                        executor.LatestWarehouseVersion,
                        exception.Message);
                }
            }
        }
    }
}

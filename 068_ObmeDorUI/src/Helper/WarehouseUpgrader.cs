using System;
using System.Threading.Tasks;
using Pelvazo.Exceptions;
using ObmeDor.Core.Warehouse;
using Serilog;

namespace ObmeDor.UI.Helper
{
    /// <summary>
    /// Brings the model's warehouse up to the latest warehouse version through the warehouse's own command
    /// executor (the MS SQL and Azure SQL executors run their ordered upgrade steps and store each version
    /// reached). Resolved in a model scope by its name (IWarehouseUpgrader → WarehouseUpgrader); the callers
    /// (model warehouse controller, solution upgrade, organization warehouses upgrader) take ownership and
    /// decide whether to upgrade before calling, and report the result.
    /// </summary>
    public class WarehouseUpgrader : IWarehouseUpgrader
    {
        private readonly IWarehouseConnectionProvider _warehouseConnectionProvider;
        private readonly ILogger _logger;

        public WarehouseUpgrader(IWarehouseConnectionProvider warehouseConnectionProvider, ILogger logger)
        {
            _warehouseConnectionProvider = warehouseConnectionProvider;
            _logger = logger;
        }

        public Task<WarehouseUpgradeResult> UpgradeWarehouse()
        {
            try
            {
                using (var executor = _warehouseConnectionProvider.CreateCommandExecutor())
                {
                    executor.Upgrade(_logger);
                }
                return Task.FromResult(new WarehouseUpgradeResult(true, null));
            }
            catch (Exception ex) when (!ex.AlwaysThrow())
            {
                // The callers log or show the message; a failed upgrade is a result, not an exception.
                return Task.FromResult(new WarehouseUpgradeResult(false, ex.Message));
            }
        }
    }
}

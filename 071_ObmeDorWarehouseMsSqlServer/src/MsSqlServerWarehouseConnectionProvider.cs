/*
 * Holds one warehouse connection and owner id and hands out command executors for them. Every
 * executor is built by the shared factory. The file also declares a string wrapper type for
 * warehouse database names.
 */
using System;
using System.Data.SqlClient;
using ObmeDor.Core.Warehouse;
using Pelvazo.Primitives;

namespace ObmeDor.Warehouse.MsSqlServer
{
    class MsSqlServerWarehouseConnectionProvider : IWarehouseConnectionProvider
    {
        private readonly MsSqlServerWarehouseConnectionInfo _warehouseConnectionInfo;
        private readonly Guid _ownerId;
        private readonly MsSqlServerWarehouseCommandExecutorFactory _commandExecutorFactory;

        public MsSqlServerWarehouseConnectionProvider(MsSqlServerWarehouseConnectionInfo msSqlConnectionInfo, Guid ownerId, MsSqlServerWarehouseCommandExecutorFactory commandExecutorFactory)
        {
            _warehouseConnectionInfo = msSqlConnectionInfo;
            _ownerId = ownerId;
            _commandExecutorFactory = commandExecutorFactory;
        }

        /// <summary>
        /// Each call builds a new executor, so callers own and dispose what they receive.
        /// </summary>
        public IWarehouseCommandExecutor CreateCommandExecutor() => _commandExecutorFactory.CreateWarehouseCommandExecutor(_warehouseConnectionInfo, _ownerId);
    }
    
    /// <summary>
    /// Wraps the raw database name in its own type, so it cannot be mixed up with other strings.
    /// </summary>
    public class WarehouseDatabaseName(string value) : TypedString(value);
}

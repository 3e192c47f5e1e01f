/*
 * Hands out warehouse command executors; each is IDisposable, so callers dispose them.
 */
using Serilog;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Warehouse
{
    public interface IWarehouseConnectionProvider
    {
        IWarehouseCommandExecutor CreateCommandExecutor();
    }
}

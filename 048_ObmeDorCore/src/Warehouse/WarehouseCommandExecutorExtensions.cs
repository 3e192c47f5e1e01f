/*
 * Lets callers run one modifying SQL statement by wrapping it with ToEnumerable and delegating to
 * the executor's sequence overload, whose result is returned.
 */
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Warehouse
{
    public static class WarehouseCommandExecutorExtensions
    {
        public static long ExecuteNonQuery(this IWarehouseCommandExecutor warehouseCommandExecutor, IModifySql sql, CancellationToken cancellationToken)
        {
            return warehouseCommandExecutor.ExecuteNonQuery(sql.ToEnumerable(), cancellationToken);
        }
    }
}

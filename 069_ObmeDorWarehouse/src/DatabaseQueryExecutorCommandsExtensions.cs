using System.Data.SqlClient;
using System.Threading;
using Serilog;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// The short forms the warehouse upgraders and table services call on a query executor: no
    /// connection event logger, and the cancellation token optional.
    /// </summary>
    public static class DatabaseQueryExecutorCommandsExtensions
    {
        public static long ExecuteNonQuery(this IDatabaseQueryExecutorCommands executor, string sql, ILogger logger,
            CancellationToken cancellationToken = default, params SqlParameter[] parameters) =>
            executor.ExecuteNonQuery(sql, logger, null, cancellationToken, parameters);

        public static TResult ExecuteScalar<TResult>(this IDatabaseQueryExecutorCommands executor, string sql, ILogger logger) =>
            executor.ExecuteScalar<TResult>(sql, logger, CancellationToken.None);

        public static IDatabaseDataTable ExecuteTableQuery(this IDatabaseQueryExecutorCommands executor, string sql, ILogger logger) =>
            executor.ExecuteTableQuery(sql, logger, CancellationToken.None);

        public static bool ExecuteExists(this IDatabaseQueryExecutorCommands executor, string sql, ILogger logger) =>
            executor.ExecuteExists(sql, logger, CancellationToken.None);
    }
}

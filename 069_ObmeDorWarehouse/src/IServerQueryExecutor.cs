using System;
using System.Data.SqlClient;
using System.Threading;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// Performs commands against a SQL Server instance (e.g. dropping databases, checking login permissions, detecting service tier etc).
    /// </summary>
    public interface IServerQueryExecutor : IDisposable
    {
        /// <summary>
        /// The only call here without a cancellation token; its parameters come last as params.
        /// </summary>
        void ExecuteNonQuery(string query, params SqlParameter[] parameters);

        object ExecuteScalar(string query, CancellationToken cancellationToken);

        object ExecuteScalar(string query, SqlParameter[] parameters, CancellationToken cancellationToken);

        /// <summary>
        /// The Exists overloads return a bool instead of the raw scalar.
        /// </summary>
        bool ExecuteExists(string query, CancellationToken cancellationToken);

        bool ExecuteExists(string query, SqlParameter[] parameters, CancellationToken cancellationToken);
    }
}

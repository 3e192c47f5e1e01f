using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using Pelvazo.Pooling;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// T is contravariant, so an executor written for a more general connection type can be used
    /// where one for a more specific type is expected. T may appear only in input positions, so
    /// members must not return T or anything that yields it. T reaches each member only through
    /// IConnectionPool&lt;T&gt;, so that interface's own variance on T must stay compatible with
    /// this declaration. Parameters are always SqlParameter whatever T is, so implementations are
    /// tied to SqlClient. The batch overload is the only one that returns nothing, and it takes no
    /// connection event logger. Cancellation is passed into every call.
    /// </summary>
    public interface ISqlQueryExecutor<in T> where T : IDbConnection
    {
        /// <summary>
        ///     Executes the command that returns a query result
        /// </summary>
        /// <param name="sql">An CommandText in the TSQL syntax</param>
        /// <param name="parameters">Query parameters for CommandText</param>
        /// <returns>The query result</returns>
        IDatabaseDataTable GetQueryResult(IConnectionPool<T> connectionPool, string sql, CancellationToken cancellationToken,
            params SqlParameter[] parameters);

        /// <summary>
        ///     Executes the command that returns true - if resulting dataset is not empty, false - if resulting dataset is empty
        /// </summary>
        /// <param name="sql">An CommandText in the TSQL syntax</param>
        /// <param name="parameters">Query parameters for CommandText</param>
        bool ExecuteExists(IConnectionPool<T> connectionPool, string sql, CancellationToken cancellationToken,
            params SqlParameter[] parameters);

        /// <summary>
        ///     Executes the CommandText against the Connection and returns the number of rows affected.
        /// </summary>
        /// <param name="sql">An CommandText in the TSQL syntax</param>
        /// <param name="parameters">Query parameters for CommandText</param>
        long ExecuteNonQuery(IConnectionPool<T> connectionPool, string sql, CancellationToken cancellationToken,
            params SqlParameter[] parameters);

        /// <summary>
        ///     Executes the CommandText against the Connection and returns the number of rows affected.
        /// </summary>
        /// <param name="sql">An CommandText in the TSQL syntax</param>
        /// <param name="parameters">Query parameters for CommandText</param>
        long ExecuteNonQuery(IConnectionPool<T> connectionPool, string sql, CancellationToken cancellationToken,
            IConnectionEventLogger connectionEventLogger, params SqlParameter[] parameters);

        /// <summary>
        ///     Executes the commands.
        /// </summary>
        void ExecuteNonQuery(IConnectionPool<T> connectionPool, IReadOnlyList<(string commandText, SqlParameter[] parameters)> commands, CancellationToken cancellationToken);

        /// <summary>
        ///     Executes the query, and returns the first column of the first row in the result set returned by the query. Extra
        ///     columns or rows are ignored.
        /// </summary>
        /// <returns>The first column of the first row in the result set, or a null reference</returns>
        object ExecuteScalar(IConnectionPool<T> connectionPool, string sql, CancellationToken cancellationToken, params SqlParameter[] parameters);
    }
}

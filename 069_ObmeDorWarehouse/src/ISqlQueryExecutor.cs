/*
 * Query operations where the caller passes the IConnectionPool on every call, so the executor
 * holds no pool of its own. Parameters arrive as a read-only list of SqlParameter rather than a
 * params array, and a caller with nothing to bind passes a list, which may be empty. Each
 * operation also takes a cancellation token. No method takes a logger, and only one
 * ExecuteNonQuery overload takes an IConnectionEventLogger.
 */
namespace ObmeDor.Warehouse
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Threading;
    using ObmeDor.Core.Relational;

    public interface ISqlQueryExecutor
    {
        IDatabaseDataTable GetQueryResult(IConnectionPool connectionPool, string sql, IReadOnlyList<SqlParameter> parameters, CancellationToken cancellationToken);

        IEnumerable<IDataRow> GetQueryRows(IConnectionPool connectionPool, string sql, IReadOnlyList<SqlParameter> parameters, CancellationToken cancellationToken);

        /// <summary>
        /// Takes the isolation level for the transaction that its rows are read in.
        /// </summary>
        IEnumerable<IDataRow> GetQueryRowsInTransaction(IConnectionPool connectionPool, string sql, IReadOnlyList<SqlParameter> parameters, IsolationLevel isolationLevel, CancellationToken cancellationToken);

        bool ExecuteExists(IConnectionPool connectionPool, string sql, IReadOnlyList<SqlParameter> parameters, CancellationToken cancellationToken);

        /// <summary>
        /// This overload and the next one differ only in the IConnectionEventLogger argument, and
        /// both return a long.
        /// </summary>
        long ExecuteNonQuery(IConnectionPool connectionPool, string sql, IReadOnlyList<SqlParameter> parameters, CancellationToken cancellationToken);
        long ExecuteNonQuery(IConnectionPool connectionPool, string sql, IReadOnlyList<SqlParameter> parameters, IConnectionEventLogger connectionEventLogger, CancellationToken cancellationToken);

        /// <summary>
        /// Each batch entry pairs its own SQL text with its own parameter list, so a parameter list
        /// is never shared across entries; this overload returns nothing.
        /// </summary>
        void ExecuteNonQuery(IConnectionPool connectionPool, IReadOnlyList<(string Sql, IReadOnlyList<SqlParameter> Parameters)> commands, CancellationToken cancellationToken);

        object ExecuteScalar(IConnectionPool connectionPool, string sql, IReadOnlyList<SqlParameter> parameters, CancellationToken cancellationToken);
    }
}

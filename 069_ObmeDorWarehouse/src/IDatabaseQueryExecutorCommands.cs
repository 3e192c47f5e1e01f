/*
 * Query operations that run against a connection this object reaches itself, since no method takes
 * a pool or connection. Every query method takes a Serilog logger and a cancellation token. Single
 * SQL strings come with a params array of SqlParameter, while ISqlQuery arguments carry their own
 * text and parameters. Results come back as a whole table, as row sequences, as an existence flag,
 * as a scalar object, or as a long.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

namespace ObmeDor.Warehouse
{
    using Serilog;
    using ObmeDor.Core.Relational;

    public interface IDatabaseQueryExecutorCommands
    {
        /// <summary>
        /// Takes no arguments; the connections it acts on come from the implementing object.
        /// </summary>
        void RefreshConnections();

        IDatabaseDataTable ExecuteTableQuery(
            string sql, 
            ILogger logger, CancellationToken cancellationToken,
            params SqlParameter[] parameters);

        IEnumerable<IDataRow> GetQueryRows(
            string sql, 
            ILogger logger, CancellationToken cancellationToken,
            params SqlParameter[] parameters);

        /// <summary>
        /// Takes an IsolationLevel but no SqlParameter array, so any values must already be in the
        /// SQL text.
        /// </summary>
        IEnumerable<IDataRow> GetQueryRowsInTransaction(string sql, 
            ILogger logger, 
            IsolationLevel isolationLevel,
            CancellationToken cancellationToken);

        bool ExecuteExists(string query, ILogger logger, CancellationToken cancellationToken, params SqlParameter[] parameters);

        /// <summary>
        /// The two overloads that run one command take an IConnectionEventLogger and return a long.
        /// </summary>
        long ExecuteNonQuery(ISqlQuery query, ILogger logger, IConnectionEventLogger connectionEventLogger, CancellationToken cancellationToken);
        long ExecuteNonQuery(string query, ILogger logger, IConnectionEventLogger connectionEventLogger, CancellationToken cancellationToken, params SqlParameter[] parameters);
        /// <summary>
        /// The batch overload takes a list of ISqlQuery, has no connection event logger, and
        /// returns nothing.
        /// </summary>
        void ExecuteNonQuery(IReadOnlyList<ISqlQuery> queries, ILogger logger, CancellationToken cancellationToken);

        object ExecuteScalar(ISqlQuery query, ILogger logger, CancellationToken cancellationToken);
    }
}

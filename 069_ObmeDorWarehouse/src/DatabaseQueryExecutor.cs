/*
 * Runs SQL through an injected executor against a connection pool that each instance creates from
 * a factory at construction and owns until Dispose. Every public query method first logs the query
 * text and its parameters at Debug level, then hands the pool, the SQL and the parameters to the
 * executor. The non-query methods also catch failures, log them at Information level with the same
 * query context, and rethrow. Cancellation and exceptions for which AlwaysThrow holds pass through
 * without that log. Raw string-and-SqlParameter calls are wrapped into ISqlQuery objects by the
 * legacy builder and then take the same path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.Relational;
using Pelvazo.Pooling;

namespace ObmeDor.Warehouse
{
    public class DatabaseQueryExecutor : IDatabaseQueryExecutor
    {
        /// <summary>
        /// Assigned from the constructor argument; the attribute also marks it for the container's
        /// attribute-based injection.
        /// </summary>
        [Dependency] private ISqlQueryExecutor _sqlQueryExecutor;

        /// <summary>
        /// Created once per executor from the factory and disposed in Dispose.
        /// </summary>
        private readonly IRefreshableConnectionPool _connectionPool;
        private bool _disposed = false;

        public DatabaseQueryExecutor(ISqlQueryExecutor queryExecutor, IRefreshableConnectionPoolFactory connectionPool)
        {
            _sqlQueryExecutor = queryExecutor;
            _connectionPool = connectionPool.CreateConnectionPool();
        }

        public long ExecuteNonQuery(ISqlQuery query, ILogger logger, IConnectionEventLogger connectionEventLogger,
            CancellationToken cancellationToken)
        {
            try
            {
                LogQuery(logger, query);
                // A null event logger selects the executor overload without event logging;
                // otherwise the logger is passed on with the same pool, SQL, parameters and token.
                return connectionEventLogger is null
                    ? _sqlQueryExecutor.ExecuteNonQuery(_connectionPool, query.GetQuery(), query.GetParameters(),
                        cancellationToken)
                    : _sqlQueryExecutor.ExecuteNonQuery(_connectionPool, query.GetQuery(), query.GetParameters(),
                        connectionEventLogger, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown before the general handler catches it, so it is never
                // logged as a query failure.
                throw;
            }
            catch (Exception e)
            {
                if (e.AlwaysThrow())
                {
                    throw;
                }

                // The failure log uses the logging forms of the query and parameters, as LogQuery
                // does; the bare throw keeps the original stack trace.
                WithQueryContext(logger, query.GetQueryForLogging(), query.GetParametersForLogging()).Information(e,
                    "Query failed with error");
                throw;
            }
        }

        public long ExecuteNonQuery(string query, ILogger logger, IConnectionEventLogger connectionEventLogger,
            CancellationToken cancellationToken, params SqlParameter[] parameters)
        {
            // The legacy builder wraps the raw text and parameters, so this overload shares the
            // logging and failure handling above.
            return ExecuteNonQuery(SqlQueryBuilder.LegacyFromQueryAndParameters(query, parameters).Build(), logger,
                connectionEventLogger, cancellationToken);
        }

        public void ExecuteNonQuery(IReadOnlyList<ISqlQuery> queries, ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                // Every query in the batch is logged before any of them runs, so the log shows the
                // whole batch even if an early query fails.
                queries.ForEach(q => LogQuery(logger, q));
                // The batch goes to the executor in a single call as an array of (text,
                // parameters) pairs, in list order.
                _sqlQueryExecutor.ExecuteNonQuery(
                    _connectionPool,
                    queries.Select(q => (q.GetQuery(), q.GetParameters())).ToArray(),
                    cancellationToken);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.AlwaysThrow())
                {
                    throw;
                }

                // The whole batch is attached as context, because the exception caught here is not
                // tied to one query.
                WithQueryContext(logger, queries).Information(e, "Query failed with error");
                throw;
            }
        }

        public bool ExecuteExists(string query, ILogger logger, CancellationToken cancellationToken,
            params SqlParameter[] parameters)
        {
            // This method and the read methods below have no catch, so their failures propagate
            // without the Information log.
            LogQuery(logger, query, parameters);
            return _sqlQueryExecutor.ExecuteExists(_connectionPool, query, parameters, cancellationToken);
        }

        public IDatabaseDataTable ExecuteTableQuery(string sql, ILogger logger, CancellationToken cancellationToken,
            params SqlParameter[] parameters)
        {
            LogQuery(logger, sql, parameters);
            return _sqlQueryExecutor.GetQueryResult(_connectionPool, sql, parameters, cancellationToken);
        }

        public IEnumerable<IDataRow> GetQueryRows(string sql, ILogger logger, CancellationToken cancellationToken,
            params SqlParameter[] parameters)
        {
            LogQuery(logger, sql, parameters);
            return _sqlQueryExecutor.GetQueryRows(_connectionPool, sql, parameters, cancellationToken);
        }

        public IEnumerable<IDataRow> GetQueryRowsInTransaction(string sql, ILogger logger, IsolationLevel isolationLevel,
            CancellationToken cancellationToken)
        {
            LogQuery(logger, sql, Array.Empty<SqlParameter>());
            // The transactional read takes no parameters; an empty array is both logged and sent.
            return _sqlQueryExecutor.GetQueryRowsInTransaction(_connectionPool, sql, Array.Empty<SqlParameter>(),
                isolationLevel, cancellationToken);
        }

        public object ExecuteScalar(ISqlQuery query, ILogger logger, CancellationToken cancellationToken)
        {
            LogQuery(logger, query);
            return _sqlQueryExecutor.ExecuteScalar(_connectionPool, query.GetQuery(), query.GetParameters(),
                cancellationToken);
        }

        private static void LogQuery(ILogger logger, ISqlQuery query)
        {
            LogQuery(logger, query.GetQueryForLogging(), query.GetParametersForLogging());
        }

        private static void LogQuery(ILogger logger, string query, IReadOnlyList<SqlParameter> parameters)
        {
            WithQueryContext(logger, query, parameters).Debug("Executing SQL query");
        }

        private static ILogger WithQueryContext(ILogger logger, string query, IReadOnlyList<SqlParameter> parameters)
        {
            // Keys get an "@" prefix and values are formatted by interpolation, so a parameter
            // named id holding 5 appears as "@id": "5", and a null value appears as an empty
            // string.
            var parametersDict = parameters.ToDictionarySafe(p => "@" + p.ParameterName, p => $"{p.Value}");
            return logger.ForContext("SqlQuery", query)
                .ForContext("Parameters", parametersDict, destructureObjects: false);
        }

        private static ILogger WithQueryContext(ILogger logger, IReadOnlyList<ISqlQuery> queries)
        {
            // Each query becomes a pair of its logging text and its parameter dictionary, built as
            // above, and all pairs go under one Queries property.
            return logger.ForContext("Queries", queries.Select(q =>
                (q.GetQueryForLogging(),
                    q.GetParametersForLogging().ToDictionarySafe(p => "@" + p.ParameterName, p => $"{p.Value}"))).ToArray());
        }

        public IPooledResourceContext<DbConnection> GetConnectionContext()
        {
            return _connectionPool.GetConnection();
        }

        public void RefreshConnections()
        {
            _connectionPool.RefreshConnections();
        }

        public void Dispose()
        {
            // A repeated Dispose returns here, so the pool is disposed once.
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            _connectionPool.Dispose();
        }
    }

    public static class DatabaseQueryExecutorExtensions
    {
        public static TResult ExecuteScalar<TResult>(this IDatabaseQueryExecutorCommands databaseQueryExecutor,
            string query, ILogger logger, CancellationToken cancellationToken, params SqlParameter[] parameters)
        {
            ISqlQuery sqlQuery = SqlQueryBuilder.LegacyFromQueryAndParameters(query, parameters).Build();
            // The direct cast needs the returned object to be exactly TResult. A boxed int read as
            // long, or DBNull, throws InvalidCastException, and a null result throws when TResult
            // is a value type.
            return (TResult) databaseQueryExecutor.ExecuteScalar(sqlQuery, logger, cancellationToken);
        }
    }
}

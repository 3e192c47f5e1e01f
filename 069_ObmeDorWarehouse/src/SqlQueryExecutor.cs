/*
 * Runs SQL against connections taken from an IConnectionPool. Each command is built by the
 * injected command factory, and results are turned into rows by the injected data reader.
 * Row-returning methods are lazy: the connection, command and reader stay open until the caller
 * finishes enumerating, and are then disposed together. Non-query methods run at once, optionally
 * logging connection events or running a batch inside one ReadCommitted transaction. In the
 * non-query paths, a cancellable token switches off the command timeout, and a failure after
 * cancellation surfaces as OperationCanceledException.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Pelvazo.Exceptions;
using ObmeDor.Core.Relational;
using Pelvazo.Pooling;

namespace ObmeDor.Warehouse
{
    public class SqlQueryExecutor : ISqlQueryExecutor
    {
        private readonly ISqlQueryDataReader _queryDataReader;
        private readonly IDbCommandFactory _commandFactory;

        public SqlQueryExecutor(ISqlQueryDataReader queryDataReader, IDbCommandFactory commandFactory)
        {
            _queryDataReader = queryDataReader;
            _commandFactory = commandFactory;
        }

        public IDatabaseDataTable GetQueryResult(IConnectionPool connectionPool, string sql,
            IReadOnlyList<SqlParameter> parameters, CancellationToken cancellationToken)
        {
            // These are declared outside the try so the catch can dispose whatever was created
            // before a failure.
            IPooledResourceContext<DbConnection>? pooledConnection = null;
            DbCommand? command = null;
            CommandCancellingDataReader? reader = null;
            try
            {
                pooledConnection = connectionPool.GetConnection();

                command = _commandFactory.BuildCommand(pooledConnection.Resource, sql, parameters);
                reader = new CommandCancellingDataReader(command, cancellationToken);

                (IReadOnlyList<ISqlColumn> columns, IEnumerable<IDataRow> rows) = _queryDataReader.ReadData(reader);

                // On success, ownership of the connection, command and reader passes to the lazy
                // sequence from ReadIDataRows, which disposes them when its enumeration ends or
                // its enumerator is disposed. Schema columns are copied from the reader's columns
                // by name and type.
                return new DatabaseDataTable(new DataTableSchema(columns.Select(c => new DataRowColumn(c.ColumnName, c.DataType))),
                    ReadIDataRows(pooledConnection, command, reader, rows));
            }
            catch
            {
                // Disposes in reverse order of creation (reader, then command, then the pooled
                // connection) and then rethrows the original exception.
                reader?.Dispose();
                command?.Dispose();
                pooledConnection?.Dispose();
                throw;
            }
        }

        public bool ExecuteExists(IConnectionPool connectionPool, string sql, IReadOnlyList<SqlParameter> parameters,
            CancellationToken cancellationToken)
        {
            // Any() stops after the first row and disposes the enumerator, which ends GetQueryRows
            // and returns the connection without reading further rows.
            return GetQueryRows(connectionPool, sql, parameters, cancellationToken).Any();
        }

        public long ExecuteNonQuery(IConnectionPool connectionPool, string sql,
            IReadOnlyList<SqlParameter> parameters, CancellationToken cancellationToken)
        {
            using IPooledResourceContext<DbConnection> pooledConnection = connectionPool.GetConnection();
            return ExecuteNonQuery(pooledConnection.Resource, sql, parameters, cancellationToken);
        }

        public long ExecuteNonQuery(IConnectionPool connectionPool, string sql,
            IReadOnlyList<SqlParameter> parameters, IConnectionEventLogger connectionEventLogger,
            CancellationToken cancellationToken)
        {
            using IPooledResourceContext<DbConnection> pooledConnection = connectionPool.GetConnection();
            // The log scope is disposed before the pooled connection, because using declarations
            // unwind in reverse order.
            using var _ = connectionEventLogger.Log(pooledConnection.Resource);
            return ExecuteNonQuery(pooledConnection.Resource, sql, parameters, cancellationToken);
        }

        public void ExecuteNonQuery(IConnectionPool connectionPool, IReadOnlyList<(string Sql, IReadOnlyList<SqlParameter> Parameters)> commands,
            CancellationToken cancellationToken)
        {
            using IPooledResourceContext<DbConnection> pooledConnection = connectionPool.GetConnection();
            ExecuteInTransactionNonQuery(pooledConnection.Resource, commands, cancellationToken);
        }

        private void ExecuteInTransactionNonQuery(DbConnection connection,
            IReadOnlyList<(string Sql, IReadOnlyList<SqlParameter> Parameters)> commands,
            CancellationToken cancellationToken)
        {
            // All commands share one ReadCommitted transaction. If any command throws, control
            // leaves the loop before Commit and the using disposes the transaction uncommitted, so
            // earlier commands in the batch are not committed either.
            using var transaction = connection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);

            foreach ((string sql, IReadOnlyList<SqlParameter> parameters) in commands)
            {
                using var command = _commandFactory.BuildCommand(connection, sql, parameters);
                // Cancelling the token calls Cancel on the running command. The registration is
                // disposed together with the command at the end of each iteration.
                using var _ = cancellationToken.Register(command.Cancel);

                command.Transaction = transaction;
                if (cancellationToken.CanBeCanceled)
                {
                    // A CommandTimeout of 0 means no time limit, so a cancellable call is bounded
                    // only by its token.
                    command.CommandTimeout = 0;
                }
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception ex) when (!ex.AlwaysThrow())
                {
                    // If the failure followed cancellation, it surfaces as
                    // OperationCanceledException; otherwise the original exception is rethrown.
                    // Exceptions for which AlwaysThrow() is true skip this filter and propagate
                    // unchanged.
                    cancellationToken.ThrowIfCancellationRequested();
                    throw;
                }
            }

            transaction.Commit();
        }

        private long ExecuteNonQuery(DbConnection connection, string sql, IReadOnlyList<SqlParameter> parameters,
            CancellationToken cancellationToken)
        {
            using var command = _commandFactory.BuildCommand(connection, sql, parameters);
            using var _ = cancellationToken.Register(command.Cancel);

            if (cancellationToken.CanBeCanceled)
            {
                command.CommandTimeout = 0;
            }

            try
            {
                // The affected-row count from ExecuteNonQuery is widened to long.
                return command.ExecuteNonQuery();
            }
            catch (Exception ex) when (!ex.AlwaysThrow())
            {
                cancellationToken.ThrowIfCancellationRequested();
                throw;
            }
        }

        public object? ExecuteScalar(IConnectionPool connectionPool, string sql,
            IReadOnlyList<SqlParameter> parameters, CancellationToken cancellationToken)
        {
            // For example, no rows gives null, and a first row with values (42, 'x') gives 42.
            // FirstOrDefault stops after one row, which releases the connection early.
            IDataRow? row = GetQueryRows(connectionPool, sql, parameters, cancellationToken).FirstOrDefault();
            if (row == null)
            {
                return null;
            }

            // The result is also null when the first row has no values.
            return row.Values.FirstOrDefault();
        }

        public IEnumerable<IDataRow> GetQueryRows(IConnectionPool connectionPool, string sql,
            IReadOnlyList<SqlParameter> parameters, CancellationToken cancellationToken)
        {
            using IPooledResourceContext<DbConnection> connection = connectionPool.GetConnection();
            using DbCommand command = _commandFactory.BuildCommand(connection.Resource, sql, parameters);
            // As an iterator method, this acquires nothing, not even the connection, until the
            // first MoveNext. All three resources are released when enumeration completes or the
            // enumerator is disposed.
            using var reader = new CommandCancellingDataReader(command, cancellationToken);

            foreach (IDataRow row in _queryDataReader.ReadDataRows(reader))
            {
                yield return row;
            }
        }

        public IEnumerable<IDataRow> GetQueryRowsInTransaction(IConnectionPool connectionPool, string sql,
            IReadOnlyList<SqlParameter> parameters, System.Data.IsolationLevel isolationLevel, CancellationToken cancellationToken)
        {
            using IPooledResourceContext<DbConnection> connection = connectionPool.GetConnection();
            using var transaction = connection.Resource.BeginTransaction(isolationLevel);
            using DbCommand command = _commandFactory.BuildCommand(connection.Resource, sql, parameters);
            // The command must be enlisted in the transaction opened on the same connection. The
            // transaction stays open for the whole enumeration and is disposed at its end without
            // an explicit Commit.
            command.Transaction = transaction;
            using var reader = new CommandCancellingDataReader(command, cancellationToken);

            foreach (IDataRow row in _queryDataReader.ReadDataRows(reader))
            {
                yield return row;
            }
        }
        /// <summary>
        /// Wraps an already-created row sequence so that the connection, command and reader it
        /// depends on live exactly as long as its enumeration; GetQueryResult uses it this way.
        /// </summary>
        internal static IEnumerable<IDataRow> ReadIDataRows(IPooledResourceContext<DbConnection> connection, DbCommand command,
            CommandCancellingDataReader reader, IEnumerable<IDataRow> rows)
        {
            using (connection)
            using (command)
            using (reader)
            {
                foreach (IDataRow row in rows)
                {
                    yield return row;
                }
            }
        }
    }
}

/*
 * Creates the real server command executor only when it is first needed, then passes every call on
 * to that one instance. The factory runs with the stored connection info on the first call to any
 * member other than Dispose. Every later call reuses that instance. An unused wrapper can be
 * disposed without ever running the factory.
 */
using System;
using System.Threading;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class LazyMsSqlServerServerCommandExecutor : IMsSqlServerServerCommandExecutor
    {
        /// <summary>
        /// Lazy&lt;T&gt; built from a delegate uses ExecutionAndPublication mode, so concurrent
        /// first calls run the factory once. If the factory throws, that exception is cached and
        /// rethrown on every later access.
        /// </summary>
        private readonly Lazy<IMsSqlServerServerCommandExecutor> _serverCommandExecutor;

        public LazyMsSqlServerServerCommandExecutor(IMsSqlServerServerCommandExecutorFactory commandExecutorFactory,
            MsSqlServerServerConnectionInfo connectionInfo)
        {
            // Only the factory and connection info are captured here; nothing is created until
            // some member reads Value.
            _serverCommandExecutor = new Lazy<IMsSqlServerServerCommandExecutor>(() => commandExecutorFactory.CreateCommandExecutor(connectionInfo));
        }

        public void Dispose()
        {
            // Reading Value here would create an executor just to dispose it, so disposal happens
            // only when one already exists.
            if (_serverCommandExecutor.IsValueCreated)
            {
                _serverCommandExecutor.Value.Dispose();
            }
        }

        public void CreateDatabase(string databaseName, Collation collation)
        {
            _serverCommandExecutor.Value.CreateDatabase(databaseName, collation);
        }

        public string GetDatabaseCreationScript(string databaseName, Collation collation)
        {
            return _serverCommandExecutor.Value.GetDatabaseCreationScript(databaseName, collation);
        }

        public void DropDatabase(string databaseName)
        {
            _serverCommandExecutor.Value.DropDatabase(databaseName);
        }

        public void RenameDatabase(string databaseName, string newDatabaseName)
        {
            _serverCommandExecutor.Value.RenameDatabase(databaseName, newDatabaseName);
        }

        public bool IsSqlAzure(CancellationToken cancellationToken)
        {
            return _serverCommandExecutor.Value.IsSqlAzure(cancellationToken);
        }

        public string RetrieveDiagnosticInformation(string databaseName, CancellationToken cancellationToken)
        {
            return _serverCommandExecutor.Value.RetrieveDiagnosticInformation(databaseName, cancellationToken);
        }

        public bool DatabaseExists(string databaseName, CancellationToken cancellationToken)
        {
            return _serverCommandExecutor.Value.DatabaseExists(databaseName, cancellationToken);
        }

        public string GetSqlServerEdition(CancellationToken cancellationToken)
        {
            return _serverCommandExecutor.Value.GetSqlServerEdition(cancellationToken);
        }

        public Version GetSqlServerVersion(CancellationToken cancellationToken)
        {
            return _serverCommandExecutor.Value.GetSqlServerVersion(cancellationToken);
        }
    }
}

/*
 * Entry point for SQL Server warehouse operations. It creates connection providers for a database
 * owner, exposes a query SQL generator, and runs connection and creation tests. The connection
 * test checks the server edition first and the version second, and reports the first problem it
 * finds. The creation test creates a throwaway database with a random name and always attempts to
 * drop it. Only WarehouseException is turned into an action result, so any other exception
 * propagates to the caller.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using Autofac.AttributeExtensions;
using Microsoft.Win32;
using ObmeDor.Core.Actions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.ModelServers;
using ObmeDor.Core.Warehouse;
using GarmeFen.Core;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Text;
using Serilog;

namespace ObmeDor.Warehouse.MsSqlServer
{
    [SingleInstance(As = new[] { typeof(IMsSqlServerWarehouseServer) })]
    class MsSqlServerWarehouseServer : IMsSqlServerWarehouseServer
    {
        private readonly ILogger _log;
        private IMsSqlServerWarehouseConnectionProviderFactory _connectionProviderFactory;
        private IMsSqlServerServerCommandExecutorFactory _serverCommandExecutorFactory;
        private readonly IMsSqlServerVersionValidator _sqlServerVersionValidator;
        private readonly IBrandingParameters _brandingParameters;

        public MsSqlServerWarehouseServer(ILogger logger, IMsSqlServerWarehouseConnectionProviderFactory connectionProviderFactory, IMsSqlServerServerCommandExecutorFactory serverCommandExecutorFactory, IMsSqlServerVersionValidator sqlServerVersionValidator, IBrandingParameters brandingParameters)
        {
            _log = logger;
            _connectionProviderFactory = connectionProviderFactory;
            _serverCommandExecutorFactory = serverCommandExecutorFactory;
            _sqlServerVersionValidator = sqlServerVersionValidator;
            _brandingParameters = brandingParameters;
        }

        // Builds the database-level connection info from the server info and the owner's database
        // name, then delegates to the injected provider factory.
        public IWarehouseConnectionProvider CreateWarehouseConnectionProvider(MsSqlServerServerConnectionInfo connectionInfo, IReadOnlyDatabaseOwner owner, int bulkCopyBatchSize) => _connectionProviderFactory.Create(owner, CreateWarehouseConnectionInfo(connectionInfo, owner, bulkCopyBatchSize));

        static MsSqlServerWarehouseConnectionInfo CreateWarehouseConnectionInfo(MsSqlServerServerConnectionInfo connectionInfo, IReadOnlyDatabaseOwner databaseOwner, int bulkCopyBatchSize) => new MsSqlServerWarehouseConnectionInfo(new MsSqlServerConnectionInfo(connectionInfo, databaseOwner.DatabaseName), bulkCopyBatchSize);

        // Each access builds a new generator using the default schema info, with the same
        // composition the command executor factory uses.
        public IQuerySqlGenerator SqlGenerator => new MsSqlServerWarehouseQuerySqlGenerator(new MsSqlServerIdentifierSqlGenerator(), MsSqlServerWarehouseSchemaInfo.Default, new MsSqlServerQueryDataTypeNameGenerator());

        // Returns null when the version is supported, otherwise a message containing the
        // application name. Callers treat null as passing.
        string ValidateWarehouseVersionErrorMessage(string version) => IsUnsupportedSqlServerVersion(version) ? ModelServerConnectionText.Message_UnsupportedSqlServerVersionForModelCreation.FormatWith(_brandingParameters.ApplicationName) : null;

        // The Version constructor throws on a string that is not a valid version, and that
        // exception is not a WarehouseException, so it is not caught by the connection test.
        bool IsUnsupportedSqlServerVersion(string version) => _sqlServerVersionValidator.IsUnsupported(new Version(version));

        static string ValidateWarehouseEditionErrorMessage(string edition) => IsUnsupportedSqlServerEdition(edition) ? ModelServerConnectionText.Message_UnsupportedSqlServerEditionForModelCreation : null;

        // An exact, case-sensitive comparison, so only this exact edition string is rejected.
        static bool IsUnsupportedSqlServerEdition(string edition) => edition == "SQL Azure";

        public ActionResult TestWarehouseConnection(MsSqlServerServerConnectionInfo connectionInfo, CancellationToken cancellationToken)
        {
            // The executor is disposed when the test ends, including when a validation message
            // returns early.
            using (var executor = _serverCommandExecutorFactory.CreateCommandExecutor(connectionInfo))
            {
                try
                {
                    // The edition check runs first. An unsupported edition returns without
                    // querying the version.
                    var invalidEditionErrorMessage = ValidateWarehouseEditionErrorMessage(executor.GetSqlServerEdition(cancellationToken));
                    if (invalidEditionErrorMessage != null)
                    {
                        return new FailedActionResult(invalidEditionErrorMessage);
                    }
                    
                    // The version is turned into a string here and parsed back into a Version by
                    // the validator path.
                    var version = executor.GetSqlServerVersion(cancellationToken).ToString();
                    var invalidVersionErrorMessage = ValidateWarehouseVersionErrorMessage(version);
                    if (invalidVersionErrorMessage != null)
                    {
                        return new FailedActionResult(invalidVersionErrorMessage);
                    }

                    return new SuccessfulActionResult(ModelServerConnectionText.Message_WarehouseConnectionSuccessful);
                }
                catch (WarehouseException exception)
                {
                    _log.Debug(exception, "Error testing warehouse connection");
                    return new FailedActionResult(exception.Message);
                }
            }
        }

        public ActionResult TestWarehouseCreation(MsSqlServerServerConnectionInfo connectionInfo, int bulkCopyBatchSize)
        {
            // A new TestDatabaseInfo is used, so every test targets a new randomly named database.
            using (var commandExecutor = CreateWarehouseConnectionProvider(connectionInfo, new TestDatabaseInfo(), bulkCopyBatchSize).CreateCommandExecutor())
            {
                try
                {
                    // The test database is created with binary sort collation.
                    commandExecutor.CreateWarehouse(Collation.BinarySort);
                }
                catch (WarehouseException exception)
                {
                    _log.Debug(exception, "Error creating test warehouse");
                    // A creation failure is reported as a warning rather than a failure. The
                    // finally block still attempts the drop before this result is returned.
                    return new WarningActionResult(exception.Message);
                }
                finally
                {
                    // Runs on success and on failure, so the test database is always dropped if it
                    // was created.
                    DropWarehouse(commandExecutor);
                }
            }

            // Reached only when creation raised no WarehouseException.
            return new SuccessfulActionResult(ModelServerConnectionText.Message_WarehouseCreationSuccessful);
        }

        // Drop errors are logged and swallowed, so a failed drop never hides the creation result.
        private void DropWarehouse(IWarehouseCommandExecutor commandExecutor)
        {
            try
            {
                commandExecutor.DropWarehouse();
            }
            catch (WarehouseException exception)
            {
                _log.Debug(exception, "Error dropping test warehouse");
            }
        }

        // A throwaway owner. Each instance gets a new id and a GUID-based database name, so
        // concurrent tests do not collide.
        private class TestDatabaseInfo : IReadOnlyDatabaseOwner
        {
            public DomainObjectId Id { get; } = DomainObjectId.New();
            public string DatabaseName { get; } = $"PELVAZO_{Guid.NewGuid()}";
            public Collation LastKnownCollation => Collation.DictionarySort();
        }
    }
}

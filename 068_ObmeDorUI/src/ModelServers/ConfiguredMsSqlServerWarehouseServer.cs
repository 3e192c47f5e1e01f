/*
 * Adapts an MS SQL Server warehouse server to the configured-warehouse contract by pairing a
 * server object with a mutable state object. The server object does the connecting, creation
 * tests, connection providers and SQL generation, while the state holds the connection info, the
 * batch size and the last test outcome. Each operation reads the connection info and bulk-copy
 * batch size from the state at call time, so changes to the state take effect on the next call.
 * RefreshConnectionStatus runs a connection test and records a summary of the settings it used,
 * and IsConnectionStatusFresh compares that summary with the current settings to tell whether the
 * stored result still applies.
 */
using System.Data.Common;
using System.Threading;
using ObmeDor.Core;
using ObmeDor.Core.Actions;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Warehouse;
using ObmeDor.Ssas.Common;
using ObmeDor.Warehouse.MsSqlServer;
using ObmeDor.Warehouse.MsSqlServer.NameCheckers;
using ObmeDor.Warehouse.MsSqlServer.Validation;
using ObmeDor.SqlGraph;
using ObmeDor.Core.DomainModel;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.UI.ModelServers
{
    public class ConfiguredMsSqlServerWarehouseServer : IConfiguredMsSqlServerWarehouseServer
    {
        public ConfiguredMsSqlServerWarehouseServer(IMsSqlServerWarehouseServer warehouseServer, IMsSqlServerWarehouseServerState state)
        {
            _warehouseServer = warehouseServer;
            _state = state;
        }

        public void RefreshConnectionStatus()
        {
            // Runs the test synchronously with no way to cancel it, so this call takes as long as
            // the connection test does. The status is stored before the summary.
            _state.LastKnownConnectionStatus = TestWarehouseConnection(CancellationToken.None);
            // Storing a summary of the settings in use lets IsConnectionStatusFresh later detect
            // that the server, user name, password or authentication has changed since this test.
            _state.LastWarehouseTestConnectionSettingsSummary = SummarizeWarehouseTestConnectionSetting;
        }

        /// <summary>
        /// Returns false when no test result has been recorded (a null status), so a state that was
        /// never tested never counts as connected.
        /// </summary>
        public bool WasLastConnectionAttemptSuccessful => LastKnownConnectionStatus != null && LastKnownConnectionStatus.WasSuccessful;

        /// <summary>
        /// Compares only server, user name, password and authentication, so a change to the
        /// bulk-copy batch size does not make the status stale. How nulls compare is up to
        /// SummaryComparer.
        /// </summary>
        public bool IsConnectionStatusFresh =>
            SummaryComparer.SummariesEqual(LastWarehouseTestConnectionSettingsSummary, SummarizeWarehouseTestConnectionSetting);

        /// <summary>
        /// Built anew on each read from the state's current connection info.
        /// </summary>
        private MsSqlServerServerConnectionSettingSummary SummarizeWarehouseTestConnectionSetting => new MsSqlServerServerConnectionSettingSummary(
            ConnectionInfo.Server, ConnectionInfo.UserName, ConnectionInfo.Password, ConnectionInfo.Authentication);

        public IModelNameCheckerFactory NameCheckerFactory => MsSqlServerNameCheckerFactory.Instance;

        public IWarehouseConnectionProvider CreateWarehouseConnectionProvider(IReadOnlyDatabaseOwner owner)
        {
            return _warehouseServer.CreateWarehouseConnectionProvider(ConnectionInfo, owner, BulkCopyBatchSize);
        }

        public IPluginRuleSet RuleSet => new MsSqlServerWarehouseRuleSet(ConnectionInfo);

        public IWarehouseCapabilities Capabilities => new MsSqlServerWarehouseCapabilities();

        public INamedTableIdResolver CreateTableIdResolver(IReadOnlyDatabaseOwner databaseOwner) => new MsSqlServerWarehouseSchemaInfo(Capabilities);

        public int BulkCopyBatchSize => _state.BulkCopyBatchSize;

        /// <summary>
        /// Combines the server-level settings with the owner's database name to get a
        /// database-specific connection, then wraps it for Analysis Services use.
        /// </summary>
        public IWarehouseConnectionInfo CreateWarehouseConnectionInfo(IReadOnlyDatabaseOwner databaseOwner)
        {
            return new MsSqlServerAnalysisServicesWarehouseConnectionInfo(new MsSqlServerConnectionInfo(ConnectionInfo, databaseOwner.DatabaseName));
        }

        public IQuerySqlGenerator GetSqlGenerator(IReadOnlyDatabaseOwner owner) => _warehouseServer.SqlGenerator;

        public IDataTypeNameGenerator GetDataTypeNameGenerator() => new MsSqlServerQueryDataTypeNameGenerator();

        public ActionResult LastKnownConnectionStatus => _state.LastKnownConnectionStatus;

        public ActionResult TestWarehouseCreation()
        {
            return _warehouseServer.TestWarehouseCreation(ConnectionInfo, BulkCopyBatchSize);
        }

        public ActionResult TestWarehouseConnection(CancellationToken cancellationToken)
        {
            return _warehouseServer.TestWarehouseConnection(ConnectionInfo, cancellationToken);
        }

        public MsSqlServerServerConnectionInfo ConnectionInfo => _state.ConnectionInfo;
        public MsSqlServerServerConnectionSettingSummary LastWarehouseTestConnectionSettingsSummary => _state.LastWarehouseTestConnectionSettingsSummary;

        private IMsSqlServerWarehouseServer _warehouseServer;
        private IMsSqlServerWarehouseServerState _state;
    }
}

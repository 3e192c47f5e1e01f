/*
 * Binds the Azure SQL warehouse server to a bring-your-own connection held in a shared state
 * object. Factories for connection providers, connection info, table id resolvers and SQL
 * generators read the connection info from that state on each call. A connection test opens a
 * command executor and checks the server edition it reports. The test turns the outcome, or a
 * WarehouseException, into an ActionResult. RefreshConnectionStatus stores that result with a
 * settings summary, so IsConnectionStatusFresh can later tell whether the settings changed since
 * the test.
 */
using System.Data.SqlClient;
using System.Threading;
using Serilog;
using GarmeFen.Core.Settings;
using ObmeDor.Core;
using ObmeDor.Core.Actions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.ModelServers;
using ObmeDor.Core.Warehouse;
using ObmeDor.Ssas.Common;
using ObmeDor.UI.Localization;
using ObmeDor.Warehouse.AzureSql;
using ObmeDor.Warehouse.AzureSql.Validation;
using ObmeDor.Warehouse.MsSqlServer;
using ObmeDor.Warehouse.MsSqlServer.NameCheckers;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Text;


namespace ObmeDor.UI.ModelServers;

public class ConfiguredByoAzureSqlWarehouseServer
    : IConfiguredByoAzureSqlWarehouseServer
{
    private readonly IAzureSqlWarehouseServer _warehouseServer;
    private readonly IByoAzureSqlWarehouseServerState _state;
    private readonly AzureSqlServerCommandExecutorFactory _commandExecutorFactory;
    private readonly IAccessTokenProviderFactory _accessTokenProviderFactory;
    private readonly Serilog.ILogger _logger;

    public ConfiguredByoAzureSqlWarehouseServer(
        IAzureSqlWarehouseServer warehouseServer,
        IByoAzureSqlWarehouseServerState state, 
        AzureSqlServerCommandExecutorFactory commandExecutorFactory, 
        IAccessTokenProviderFactory accessTokenProviderFactory, 
        ILogger logger)
    {
        _warehouseServer = warehouseServer;
        _state = state;
        _commandExecutorFactory = commandExecutorFactory;
        _accessTokenProviderFactory = accessTokenProviderFactory;
        _logger = logger;
    }

    public void RefreshConnectionStatus()
    {
        // Runs the test with no cancellation, then records the settings summary it was taken
        // against; both values are written into the shared state.
        _state.LastKnownConnectionStatus = TestWarehouseConnection(CancellationToken.None);
        _state.LastWarehouseTestConnectionSettingsSummary = SummarizeWarehouseTestConnectionSetting;
    }
    /// <summary>
    /// False when no test has been recorded yet, as well as when the last test failed.
    /// </summary>
    public bool WasLastConnectionAttemptSuccessful => LastKnownConnectionStatus is { WasSuccessful: true };
    public bool IsConnectionStatusFresh => SummaryComparer.SummariesEqual(LastWarehouseTestConnectionSettingsSummary, SummarizeWarehouseTestConnectionSetting);
    public AzureSqlServerConnectionSettingSummary? LastWarehouseTestConnectionSettingsSummary => _state.LastWarehouseTestConnectionSettingsSummary;
    /// <summary>
    /// The summary includes the password, so changing only the password also changes the summary.
    /// </summary>
    private AzureSqlServerConnectionSettingSummary SummarizeWarehouseTestConnectionSetting => new(ConnectionInfo.Server, ConnectionInfo.UserName, ConnectionInfo.Password, ConnectionInfo.Authentication);

    public IDataTypeNameGenerator GetDataTypeNameGenerator()
    {
        return new MsSqlServerQueryDataTypeNameGenerator();
    }

    public ActionResult? LastKnownConnectionStatus => _state.LastKnownConnectionStatus;
    public AzureSqlServerConnectionInfo ConnectionInfo => _state.ConnectionInfo;
    public IModelNameCheckerFactory NameCheckerFactory => MsSqlServerNameCheckerFactory.Instance;
    public IWarehouseConnectionProvider CreateWarehouseConnectionProvider(IReadOnlyDatabaseOwner owner)
    {
        // Always uses the Standard database type, the state's batch size and no automatic max-size
        // growth.
        return _warehouseServer.CreateWarehouseConnectionProvider(
            ConnectionInfo, 
            AzureSqlWarehouseDatabaseType.Standard, 
            string.Empty, owner, 
            BulkCopyBatchSize, 
            new SupportsAutoIncreaseMaxSize(false));
    }

    public IPluginRuleSet RuleSet => new AzureSqlWarehouseRuleSet(ConnectionInfo);

    public IWarehouseCapabilities Capabilities => new AzureSqlWarehouseCapabilities();

    public INamedTableIdResolver CreateTableIdResolver(IReadOnlyDatabaseOwner databaseOwner)
    {
        // The database owner is not consulted; the resolver depends only on the warehouse
        // capabilities.
        return new MsSqlServerWarehouseSchemaInfo(Capabilities);
    }

    public IWarehouseConnectionInfo CreateWarehouseConnectionInfo(IReadOnlyDatabaseOwner databaseOwner)
    {
        // Pairs the server-level connection info with the owner's database name.
        return new AzureSqlAnalysisServicesWarehouseConnectionInfo(new AzureSqlConnectionInfo(ConnectionInfo, databaseOwner.DatabaseName));
    }

    public IQuerySqlGenerator GetSqlGenerator(IReadOnlyDatabaseOwner owner)
    {
        return _warehouseServer.SqlGenerator;
    }

    public ActionResult TestWarehouseCreation()
    {
        // Reports success unconditionally, with an empty message.
        return new SuccessfulActionResult(string.Empty);
    }

    public ActionResult TestWarehouseConnection(CancellationToken cancellationToken)
    {
        // The executor is disposed when the method returns. An exception thrown while creating the
        // executor or its access token provider happens outside the try, so it reaches the caller.
        using var commandExecutor = _commandExecutorFactory.CreateCommandExecutor(ConnectionInfo, AzureSqlWarehouseDatabaseType.Standard, _accessTokenProviderFactory.CreateAccessTokenProvider(ConnectionInfo), string.Empty);
        try
        {
            // The edition check compares strings exactly. A server that reports "SQL Azure"
            // passes. Any other string, including one that differs only in case, yields the
            // unsupported-edition failure.
            var errorMessage = ValidateWarehouseEditionErrorMessage(commandExecutor.GetSqlServerEdition(cancellationToken));
            if (errorMessage != null)
                return new FailedActionResult(errorMessage);

            return new SuccessfulActionResult(ModelServerConnectionText.Message_WarehouseConnectionSuccessful);
        }
        catch (WarehouseException exception)
        {
            _logger.Debug(exception, "Error testing warehouse connection");
            // A WarehouseException wrapping a SqlException with number 916 becomes a warning
            // instead of a failure. Every other WarehouseException becomes a failure that carries
            // its message. Exception types other than WarehouseException are not caught.
            if (exception.InnerException is SqlException {Number:916})
            {
                return new WarningActionResult(ModelServerText.CouldNotConnectToByoAzureSqlServer.FormatWith(exception.Message));
            }

            return new FailedActionResult(exception.Message);
        }
    }

    private static string? ValidateWarehouseEditionErrorMessage(string edition)
    {
        if (IsUnsupportedAzureSqlEdition(edition))
        {
            return ModelServerConnectionText.Message_UnsupportedAzureSqlEditionForModelCreation;
        }

        return null;
    }

    private static bool IsUnsupportedAzureSqlEdition(string edition)
    {
        return edition is not "SQL Azure";
    }

    public int BulkCopyBatchSize => _state.BulkCopyBatchSize;
}

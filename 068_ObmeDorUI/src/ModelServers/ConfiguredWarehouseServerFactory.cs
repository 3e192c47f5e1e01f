/*
 * Turns a stored warehouse server state into a configured warehouse server, choosing the concrete
 * type by matching the state against four kinds: SQL Server, provisioned Azure SQL, provisioned
 * SQL Server and bring-your-own Azure SQL. The bring-your-own kinds carry their own connection
 * info, while the provisioned kinds fetch theirs per organization from the matching provider.
 * CreateWithLogin follows the same dispatch but rebuilds each connection with the supplied SQL
 * username and password. It builds new state objects instead of changing the one passed in.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using GarmeFen.Core.Security;
using ObmeDor.Warehouse.AzureSql;
using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.UI.ModelServers;

/// <summary>
/// Registered with Autofac as one shared instance exposed through
/// IConfiguredWarehouseServerFactory, so the injected dependencies are held for the container's
/// lifetime.
/// </summary>
[SingleInstance(As = new[] { typeof(IConfiguredWarehouseServerFactory) })]
internal class ConfiguredWarehouseServerFactory : IConfiguredWarehouseServerFactory
{
    private readonly IMsSqlServerWarehouseServer _msSqlServerWarehouseFactory;
    private readonly IAzureSqlWarehouseServer _azureSqlWarehouseFactory;
    private readonly IMsSqlServerServerCommandExecutorFactory _msSqlServerServerCommandExecutorFactory;
    private readonly IProvisionedMsSqlServerConnectionInfoProvider _msSqlServerConnectionInfoProvider;
    private readonly IProvisionedAzureSqlConnectionInfoProvider _azureSqlConnectionInfoProvider;
    private readonly AzureSqlServerCommandExecutorFactory _azureSqlServerCommandExecutorFactory;
    private readonly IAccessTokenProviderFactory _accessTokenProviderFactory;
    private readonly Serilog.ILogger _logger;
    private readonly TenantAlias _tenantAlias;

    public ConfiguredWarehouseServerFactory(
        IMsSqlServerWarehouseServer msSqlServerWarehouseFactory,
        IAzureSqlWarehouseServer azureSqlWarehouseFactory,
        IMsSqlServerServerCommandExecutorFactory msSqlServerServerCommandExecutorFactory,
        IProvisionedMsSqlServerConnectionInfoProvider msSqlServerConnectionInfoProvider,
        IProvisionedAzureSqlConnectionInfoProvider azureSqlConnectionInfoProvider,
        AzureSqlServerCommandExecutorFactory azureSqlServerCommandExecutorFactory,
        IAccessTokenProviderFactory accessTokenProviderFactory,
        Serilog.ILogger logger,
        TenantAlias tenantAlias)
    {
        _msSqlServerWarehouseFactory = msSqlServerWarehouseFactory;
        _azureSqlWarehouseFactory = azureSqlWarehouseFactory;
        _msSqlServerServerCommandExecutorFactory = msSqlServerServerCommandExecutorFactory;
        _msSqlServerConnectionInfoProvider = msSqlServerConnectionInfoProvider;
        _azureSqlConnectionInfoProvider = azureSqlConnectionInfoProvider;
        _azureSqlServerCommandExecutorFactory = azureSqlServerCommandExecutorFactory;
        _accessTokenProviderFactory = accessTokenProviderFactory;
        _logger = logger;
        _tenantAlias = tenantAlias;
    }

    public IConfiguredWarehouseServer Create(IWarehouseServerState warehouseServer, OrganizationId organizationId)
    {
        // Each lambda builds the configured server for its state kind. The provisioned kinds look
        // up connection info for the organization at this point, so the server reflects whatever
        // the provider returns at creation time.
        return warehouseServer.Match<IConfiguredWarehouseServer>(
            sqlServer => new ConfiguredMsSqlServerWarehouseServer(_msSqlServerWarehouseFactory, sqlServer),
            provisionedAzureSql =>
            {
                // The tenant alias is passed only to the provisioned Azure SQL server.
                var provisionedAzureSqlServerConnectionInfo = _azureSqlConnectionInfoProvider.GetConnectionInfo(organizationId);
                return new ConfiguredProvisionedAzureSqlWarehouseServer(
                    _azureSqlWarehouseFactory,
                    provisionedAzureSql,
                    provisionedAzureSqlServerConnectionInfo,
                    _tenantAlias,
                    _azureSqlServerCommandExecutorFactory,
                    _logger);
            },
            provisionedSqlServer =>
            {
                var provisionedSqlServerConnectionInfo = _msSqlServerConnectionInfoProvider.GetConnectionInfo(organizationId);
                return new ConfiguredProvisionedMsSqlWarehouseServer(
                    _msSqlServerWarehouseFactory,
                    provisionedSqlServer, provisionedSqlServerConnectionInfo,
                    _msSqlServerServerCommandExecutorFactory,
                    _logger);
            },
            azureSql => new ConfiguredByoAzureSqlWarehouseServer(_azureSqlWarehouseFactory, azureSql, _azureSqlServerCommandExecutorFactory, _accessTokenProviderFactory, _logger));
    }

    // Uses the same four-way dispatch as Create, but every branch swaps in the supplied username
    // and password. The resulting server wraps a new state, so the stored state keeps its own
    // credentials.
    public IConfiguredWarehouseServer CreateWithLogin(IWarehouseServerState warehouseServer, OrganizationId organizationId, ISqlUserCredentials credentials)
    {
        return warehouseServer.Match<IConfiguredWarehouseServer>(
            sqlServer =>
            {
                // Keeps only the server name from the stored connection and forces SQL
                // authentication for the supplied login.
                var msSqlServerConnectionInfo = new MsSqlServerServerConnectionInfo(
                    sqlServer.ConnectionInfo.Server,
                    credentials.Username,
                    credentials.Password,
                    DatabaseAuthentication.Sql);
                // The last status, settings summary and batch size are carried over unchanged from
                // the stored state. The status recorded under the stored credentials is therefore
                // still reported until a refresh.
                var msSqlServerWarehouseServerState = new MsSqlServerWarehouseServerState(
                    msSqlServerConnectionInfo,
                    sqlServer.LastKnownConnectionStatus,
                    sqlServer.LastWarehouseTestConnectionSettingsSummary,
                    sqlServer.BulkCopyBatchSize);
                return new ConfiguredMsSqlServerWarehouseServer(_msSqlServerWarehouseFactory, msSqlServerWarehouseServerState);
            },
            provisionedAzureSql =>
            {
                var provisionedAzureSqlServerConnectionInfo = _azureSqlConnectionInfoProvider.GetConnectionInfo(organizationId);
                // The database type, external server and server come from the provisioned info;
                // authentication is forced to SQL and the credentials are replaced.
                var azureSqlServerConnectionInfo = new ProvisionedAzureSqlServerConnectionInfo
                {
                    AzureSqlWarehouseDatabaseType = provisionedAzureSqlServerConnectionInfo.AzureSqlWarehouseDatabaseType,
                    ExternalServer = provisionedAzureSqlServerConnectionInfo.ExternalServer,
                    Server = provisionedAzureSqlServerConnectionInfo.Server,
                    Authentication = AzureSqlAuthentication.Sql,
                    UserName = credentials.Username,
                    Password = credentials.Password
                };
                // Only the batch size is taken from the stored state.
                var provisionedAzureSqlWarehouseServerState = new ProvisionedAzureSqlWarehouseServerState(
                    provisionedAzureSql.BulkCopyBatchSize);

                return new ConfiguredProvisionedAzureSqlWarehouseServer(
                    _azureSqlWarehouseFactory, 
                    provisionedAzureSqlWarehouseServerState,
                    azureSqlServerConnectionInfo, 
                    _tenantAlias, 
                    _azureSqlServerCommandExecutorFactory, 
                    _logger);
            },
            provisionedSqlServer =>
            {
                // The with expression copies the provisioned connection info and changes only the
                // username and password, so the authentication setting stays as provisioned
                // instead of being forced to SQL.
                var provisionedSqlServerConnectionInfo = _msSqlServerConnectionInfoProvider.GetConnectionInfo(organizationId)
                    with
                    {
                        Username = credentials.Username, 
                        Password = credentials.Password
                    };

                var provisionedSqlWarehouseServerState = new ProvisionedMsSqlServerWarehouseServerState(
                    provisionedSqlServer.BulkCopyBatchSize);

                return new ConfiguredProvisionedMsSqlWarehouseServer(
                    _msSqlServerWarehouseFactory,
                    provisionedSqlWarehouseServerState,
                    provisionedSqlServerConnectionInfo,
                    _msSqlServerServerCommandExecutorFactory,
                    _logger);
            },
            azureSql =>
            {
                // Keeps the stored server name, forces SQL authentication and passes null for the
                // last two connection fields.
                var azureSqlServerConnectionInfo = new AzureSqlServerConnectionInfo(
                    azureSql.ConnectionInfo.Server,
                    credentials.Username,
                    credentials.Password,
                    AzureSqlAuthentication.Sql,
                    null,
                    null);
                // As in the SQL Server branch, the status, summary and batch size come from the
                // stored state. This branch and the bring-your-own Azure branch in Create are the
                // only places that pass the access token provider factory.
                var byoAzureSqlWarehouseServerState = new ByoAzureSqlWarehouseServerState(
                    azureSqlServerConnectionInfo,
                    azureSql.LastKnownConnectionStatus,
                    azureSql.LastWarehouseTestConnectionSettingsSummary,
                    azureSql.BulkCopyBatchSize);

                return new ConfiguredByoAzureSqlWarehouseServer(
                    _azureSqlWarehouseFactory,
                    byoAzureSqlWarehouseServerState,
                    _azureSqlServerCommandExecutorFactory,
                    _accessTokenProviderFactory,
                    _logger);
            });
    }
}

using System.Security.Principal;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.AnalyticEngine.AnalysisServices;
using ObmeDor.Ssas.Common;
using Pelvazo.Security;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.ModelServers;

/// <summary>
/// Contains the connection details to connect Analysis Services model server to data source.
/// </summary>
public class AzureAnalysisServicesServerConnectionInfo :
    IServerEditionProvider,
    IAzureAnalysisServicesServerConnectionInfo,
    IAnalysisServicesConnectionDetailsStore
{
    private readonly AnalysisServicesQueryOptions _queryOptions;
    private readonly AnalysisServicesServerDetails _serverDetails;
    private readonly AzureAnalysisServicesServerConnectionInfoState _connectionInfoState;

    public AzureAnalysisServicesServerConnectionInfo(AnalysisServicesQueryOptions queryOptions,
        AnalysisServicesServerDetails serverDetails, AzureAnalysisServicesServerConnectionInfoState connectionInfoState)
    {
        _queryOptions = queryOptions;
        _serverDetails = serverDetails;
        _connectionInfoState = connectionInfoState;
    }

    public AzureAnalysisServicesServerConnectionInfo(DefaultQueryTimeoutSeconds defaultQueryTimeout): this(
        new AnalysisServicesQueryOptions(defaultQueryTimeout), new AnalysisServicesServerDetails(),
        new AzureAnalysisServicesServerConnectionInfoState())
    {
        
    }
    
    /// <summary>
    /// Stores the server name that the application use to connect to the underlying Analysis Services model server.
    /// </summary>
    public string Server
    {
        get { return _connectionInfoState.Server; }
        set { _connectionInfoState.Server = value; }
    }

    /// <summary>
    /// Stores the shared userName to use when connect to Analysis Services model server with <see cref="AnalysisServicesLoginType.SharedAccount"/>.
    /// </summary>
    public string UserName { get; set; }

    /// <summary>
    /// Stores the password to use when connect to Analysis Services model server with <see cref="AnalysisServicesLoginType.SharedAccount"/>.
    /// </summary>
    public string Password { get; set; }
    
    /// <summary>
    /// Stored in the shared state object, so every holder of that state sees changes.
    /// </summary>
    public AnalysisServicesLoginType ConnectAsAccount
    {
        get { return _connectionInfoState.ConnectAsAccount; }
        set { _connectionInfoState.ConnectAsAccount = value; }
    }

    public IImpersonationCredentials ImpersonationCredentials => _connectionInfoState.ImpersonationCredentials;

    /// <summary>
    /// Gets or sets if the query is executed with current user or shared user.
    /// </summary>
    public bool RunQueryAsCurrentUser
    {
        // Reports true only when the tabular user security switch is enabled, whatever value was
        // stored. Setting true while the switch is off therefore reads back as false.
        get { return CoreSwitch.TabularUserSecurity.Enabled && _queryOptions.RunQueryAsCurrentUser; }
        set { _queryOptions.RunQueryAsCurrentUser = value; }
    }

    /// <summary>
    /// Gets or sets the time, in seconds, to wait for the command to execute. The default is 0, be default the command attempts to execute until this time out.
    /// </summary>
    public int Timeout
    {
        get { return _queryOptions.Timeout; }
        set { _queryOptions.Timeout = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the query results will be cached for the last ten queries or not.
    /// </summary>
    public bool CacheQueryResults
    {
        get { return _queryOptions.CacheQueryResults; }
        set { _queryOptions.CacheQueryResults = value; }
    }

    /// <summary>
    /// Gets or sets the default catalog for the query. to use (or an empty string for the default server database).
    /// </summary>
    public string DefaultCatalog
    {
        get { return _queryOptions.DefaultCatalog; }
        set { _queryOptions.DefaultCatalog = value; }
    }

    /// <summary>
    /// Fixed to in-memory. The setter ignores assigned values so that the interface contract is
    /// still met.
    /// </summary>
    public StorageEngine StorageEngine
    {
        get { return StorageEngine.Tabular; }
        set { }
    }

    public ServerEdition ServerEdition
    {
        get { return _serverDetails.ServerEdition; }
        set { _serverDetails.ServerEdition = value; }
    }

    /// <summary>
    /// Gets or sets a value that specify if the hidden objects in Analysis Services should be displayed in the Metadata explorer
    /// of Dashboard Designer.
    /// </summary>
    public bool ShowHiddenObjects
    {
        get { return _queryOptions.ShowHiddenObjects; }
        set { _queryOptions.ShowHiddenObjects = value; }
    }

    /// <summary>
    /// The summary always records SharedAccount and false regardless of the actual settings. Only
    /// changes to Server, UserName or Password therefore make the status stale.
    /// </summary>
    public AnalysisServicesServerConnectionInfoSettingSummary SummarizeSettings()
        => new(Server, AnalysisServicesLoginType.SharedAccount, false, UserName, Password);

    public bool OverrideAppAuthentication { get; set; }

    public string? EntraIdTenantId { get; set; }

    public string? EntraIdClientId { get; set; }

    public string? EntraIdClientSecret { get; set; }

    /// <summary>
    /// Null when no token has been linked to this connection.
    /// </summary>
    [CanBeNull]
    public OAuthTokenId AccessTokenReference { get; set; }
    public bool EnableEntraIdDirectoryAccess { get; set; }
}

public class AzureAnalysisServicesServerConnectionInfoState
{
    public string Server { get; set; } = string.Empty;
    /// <summary>
    /// New connections default to app managed identity rather than a shared account.
    /// </summary>
    public AnalysisServicesLoginType ConnectAsAccount { get; set; } = AnalysisServicesLoginType.AppManagedIdentity;
    public IImpersonationCredentials ImpersonationCredentials { get; set; } = new TransientImpersonationCredentials();
}

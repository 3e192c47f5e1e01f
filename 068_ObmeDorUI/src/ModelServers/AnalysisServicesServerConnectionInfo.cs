using System.Security.Principal;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.AnalyticEngine.AnalysisServices;
using ObmeDor.Ssas.Common;
using Pelvazo.Security;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.ModelServers;

/// <summary>
/// Contains the connection details to connect SSAS MD model server to data source.
/// </summary>
public class AnalysisServicesServerConnectionInfo :
    IServerEditionProvider, IAnalysisServicesServerConnectionInfo, IAnalysisServicesProcessingOptions, IAnalysisServicesConnectionDetailsStore
{
    /// <summary>
    /// Server, login type and credentials live in this state object. Query, details and processing
    /// settings are kept separately.
    /// </summary>
    private AnalysisServicesServerConnectionInfoState _connectionInfo;

    public AnalysisServicesServerConnectionInfo(AnalysisServicesServerConnectionInfoState connectionInfo,
        AnalysisServicesQueryOptions queryOptions, AnalysisServicesServerDetails serverDetails,
        AnalysisServicesProcessingOptions processingOptions)
    {
        _connectionInfo = connectionInfo;
        _queryOptions = queryOptions;
        _serverDetails = serverDetails;
        _processingOptions = processingOptions;
    }

    public AnalysisServicesServerConnectionInfo(DefaultQueryTimeoutSeconds defaultQueryTimeout)
        : this(
            new AnalysisServicesServerConnectionInfoState(),
            new AnalysisServicesQueryOptions(defaultQueryTimeout), new AnalysisServicesServerDetails(),
            new AnalysisServicesProcessingOptions())
    {
    }

    private AnalysisServicesQueryOptions _queryOptions;
    private AnalysisServicesServerDetails _serverDetails;
    private AnalysisServicesProcessingOptions _processingOptions;

    /// <summary>
    /// Stores the server name that the application use to connect to the underlying SSAS MD model server.
    /// </summary>
    public string Server
    {
        get { return _connectionInfo.Server; }
        set { _connectionInfo.Server = value; }
    }

    public AnalysisServicesLoginType ConnectAsAccount
    {
        get { return _connectionInfo.ConnectAsAccount; }
        set { _connectionInfo.ConnectAsAccount = value; }
    }

    public IImpersonationCredentials ImpersonationCredentials => _connectionInfo.ImpersonationCredentials;

    /// <summary>
    /// Gets or sets the shared userName to use when connect to SSAS MD model server with <see cref="AnalysisServicesLoginType.SharedAccount"/>.
    /// </summary>
    public string UserName
    {
        // The user name is held in the impersonation credentials as a domain part and a user part,
        // and is joined back together here.
        get
        {
            return ImpersonationCredentials.DomainUserName();
        }
        set
        {
            // The value is split into domain and user name, so the value read back is the
            // recombined form. This throws if the value is null.
            ImpersonationCredentials.Domain = value.GetDomain();
            ImpersonationCredentials.UserName = value.GetUserName();
        }
    }

    /// <summary>
    /// Gets or sets the password to use when connect to SSAS MD model server with <see cref="AnalysisServicesLoginType.SharedAccount"/>.
    /// </summary>
    public string Password
    {
        get
        {
            return ImpersonationCredentials.Password;
        }
        set
        {
            ImpersonationCredentials.Password = value;
        }
    }

    /// <summary>
    /// Always multidimensional for this connection type.
    /// </summary>
    public AnalysisServicesServerType ServerType
    {
        get { return AnalysisServicesServerType.MultiDimensional; }
    }

    /// <summary>
    /// Gets or sets if the query is executed with current user or shared user.
    /// </summary>
    public bool RunQueryAsCurrentUser
    {
        get { return _queryOptions.RunQueryAsCurrentUser; }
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
    /// Gets or sets a value that specify if the hidden objects in SSAS MD should be displayed in the Metadata explorer
    /// of Dashboard Designer.
    /// </summary>
    public bool ShowHiddenObjects
    {
        get
        {
            return _queryOptions.ShowHiddenObjects;
        }
        set
        {
            _queryOptions.ShowHiddenObjects = value;
        }
    }

    public StorageEngine StorageEngine
    {
        get { return _serverDetails.StorageEngine; }
        set { _serverDetails.StorageEngine = value; }
    }

    public ServerEdition ServerEdition
    {
        get { return _serverDetails.ServerEdition; }
        set { _serverDetails.ServerEdition = value; }
    }

    /// <summary>
    /// Unlike the Azure summary, this one includes the real login type and query-as-user flag, so
    /// changing either marks the connection status stale.
    /// </summary>
    public AnalysisServicesServerConnectionInfoSettingSummary SummarizeSettings()
        => new(this.Server, ConnectAsAccount, RunQueryAsCurrentUser, UserName, Password);

    public int MaxParallel
    {
        get { return _processingOptions.MaxParallel; }
        set { _processingOptions.MaxParallel = value; }
    }
}

/// <summary>
/// A snapshot of the settings that a connection test depends on, used to tell whether the last
/// result still applies.
/// </summary>
public class AnalysisServicesServerConnectionInfoSettingSummary
{
    public AnalysisServicesServerConnectionInfoSettingSummary(string server, AnalysisServicesLoginType connectAsAccount, bool runQueryAsCurrentUser, string userName, string password)
    {
        Server = server;
        ConnectAsAccount = connectAsAccount;
        RunQueryAsCurrentUser = runQueryAsCurrentUser;
        UserName = userName;
        Password = password;
    }

    public string Server { get; }
    public AnalysisServicesLoginType ConnectAsAccount { get; }
    public bool RunQueryAsCurrentUser { get; }
    public string UserName { get; }
    public string Password { get; }
}

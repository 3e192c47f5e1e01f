using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.Cloning;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Query.Connections;

/// <summary>
/// A database connection that may or may not respect security by hiding hidden objects.
/// </summary>
public class HiddenObjectsConnection : ICubeConnectionInfoWithConfiguration
{
    /// <summary>
    /// Every setter writes straight through to this inner object, so setting a value here also
    /// changes it for anyone else holding the inner connection. ShallowCopy and Clone wrap a copy
    /// of it, not this instance.
    /// </summary>
    private readonly ICubeConnectionInfo _innerConnection;
    private readonly bool _includesHiddenObjects;

    /// <summary>
    /// Creates a new database connection that may or may not respect security by hiding hidden objects.
    /// </summary>
    /// <param name="innerConnection">The inner/wrapped connection to use.</param>
    /// <param name="includesHiddenObjects"><b>True</b> to explicitly not hide hidden items. If <b>false</b>, the connection does whatever is specified by the actual database configuration.</param>
    public HiddenObjectsConnection(ICubeConnectionInfo innerConnection, bool includesHiddenObjects)
    {
        // The inner connection is stored without a null check. Most members cast it to
        // IDatabaseConnectionInfo on each access, so an inner connection that does not also
        // implement that interface throws InvalidCastException when one of those members is used,
        // not here.
        _innerConnection = innerConnection;
        // The flag is fixed for the wrapper's lifetime and copied unchanged by ShallowCopy and
        // Clone. Its value is always part of the database, query and view comparison strings.
        _includesHiddenObjects = includesHiddenObjects;
    }

    /// <summary>
    /// The connection to a server, including credentials (if using embedded security).
    /// </summary>
    public IServerConnectionInfo ServerConnectionInfo { get => ((IDatabaseConnectionInfo)_innerConnection).ServerConnectionInfo; [param: AllowNull] set => ((IDatabaseConnectionInfo)_innerConnection).ServerConnectionInfo = value; }

    /// <summary>
    /// The server name. E.g. "<c>myserver.database.windows.net</c>". The server is sometimes referred to as the <em>data source</em>.
    /// </summary>
    public string Server => ((IDatabaseConnectionInfo)_innerConnection).Server;
    /// <summary>
    /// The name of the database (or <see cref="CatalogName">"catalog"</see> in XMLA terms) to connect to.
    /// </summary>
    public string DatabaseName { get => ((IDatabaseConnectionInfo)_innerConnection).DatabaseName; set => ((IDatabaseConnectionInfo)_innerConnection).DatabaseName = value; }
    /// <summary>
    /// Indicates if the connection has the minimal amount of data it needs to be valid. Does not indicate that the connection can actually succeed.
    /// </summary>
    public bool IsValid => ((IDatabaseConnectionInfo)_innerConnection).IsValid;
    /// <summary>
    /// A string that can be used to find existing <see cref="IDatabaseConnectionInfo"/>s. It is a key/value list of the values that identify the database connection.
    /// </summary>
    /// <remarks>It indicates if hidden items are shown directly after the connection specifier.</remarks>
    public string DatabaseComparisonString => ComparisonString(((IDatabaseConnectionInfo)_innerConnection).DatabaseComparisonString);
    /// <summary>
    /// The engine used to store data locally, assuming <see cref="LocalCacheEnabled"/> is <c>true</c>. You can always cast this to the relevant engine-specific type and get greater configurability.
    /// </summary>
    public StorageEngine StorageEngine => ((IDatabaseConnectionInfo)_innerConnection).StorageEngine;
    /// <summary>
    /// The Fabric/Power-BI database role to use for row-level security. Can be <c>null</c>.
    /// </summary>
    public string RoleOverride => ((IDatabaseConnectionInfo)_innerConnection).RoleOverride;
    /// <summary>
    /// Indicates if annotation-based security is disabled on all objects.
    /// </summary>
    public bool DisableAnnotationSecurity => ((IDatabaseConnectionInfo)_innerConnection).DisableAnnotationSecurity;
    /// <summary>
    /// Tests if the connection is valid, and throws an exception if it is not.
    /// </summary>
    /// <exception cref="InvalidConnectionException"></exception>
    public void EnsureValid() => ((IDatabaseConnectionInfo)_innerConnection).EnsureValid();

    /// <summary>
    /// Indicates if the database connection returns hidden objects, regardless of if a user has permission to them.
    /// </summary>
    public bool ReturnHiddenObjects => _includesHiddenObjects || _innerConnection.ReturnHiddenObjects;

    /// <summary>
    /// This connection, showing hidden objects.
    /// </summary>
    public ICubeConnectionInfo WithHiddenObjects() => _includesHiddenObjects ? this : new HiddenObjectsConnection(_innerConnection, true);
			
    /// <summary>
    /// The name of the cube (or model in DAX terms) within the database to query.
    /// </summary>
    public string CubeName { get => _innerConnection.CubeName; set => _innerConnection.CubeName = value; }
    /// <summary>
    /// The configuration of the cube. This is the source of truth for the cube's structure, while <see cref="CubeName"/> is used to establish and run queries on the cube.
    /// Initial caption is <see cref="CubeName">CubeName</see>.
    /// </summary>
    public IConfiguredCube CubeConfiguration => _innerConnection is ICubeConnectionInfoWithConfiguration c ? c.CubeConfiguration : NullConfiguredCube.Instance;
    /// <summary>
    /// Refreshes the latest version of the cube in the backing cache. Next time the cube is needed, it'll use the refreshed version.
    /// </summary>
    public void RefreshCubeConfiguration()
    {
        // If the inner connection carries no configuration there is nothing to refresh, so this
        // does nothing. This matches CubeConfiguration, which falls back to
        // NullConfiguredCube.Instance in that case.
        if (_innerConnection is ICubeConnectionInfoWithConfiguration c) c.RefreshCubeConfiguration();
    }
    /// <summary>
    /// A string that can be used to find similarly configured cube connections and their queries.
    /// It is a key/value list of the values that identify the query connection, including the database.
    /// The database portion is delimited with square brackets at the front of the string.
    /// </summary>
    public string QueryComparisonString => ComparisonString(_innerConnection.QueryComparisonString);

    /// <summary>
    /// A string that can be used to find similarly configured cube connections and their views.
    /// It is a key/value list of the values that identify the view connection, including the database.
    /// The database portion is delimited with square brackets at the front of the string.
    /// </summary>
    public string ViewComparisonString => ComparisonString(_innerConnection.ViewComparisonString);
			
    /// <summary>
    /// The caption of the cube the query connection is to. The caption is the primary name of the model to end users.
    /// </summary>
    public LocalizableCubeString CubeCaption { get => _innerConnection.CubeCaption; set => _innerConnection.CubeCaption = value; }
			
    /// <summary>
    /// The caption of the database the query connection is to. The caption is the primary name of the database to end users.
    /// </summary>
    public string DatabaseCaption { get => _innerConnection.DatabaseCaption; set => _innerConnection.DatabaseCaption = value; }
			
    /// <summary>
    /// The flag is prefixed to every comparison string so that two wrappers around the same inner
    /// connection but with different hidden-object choices never match. For example, an inner
    /// string "Server=x;Db=y" becomes "ShowHiddenObjects=(True);Server=x;Db=y" or
    /// "ShowHiddenObjects=(False);Server=x;Db=y". Cached queries and views keyed by these strings
    /// therefore stay separate per choice. Because the prefix goes at the front, the database
    /// portion is no longer the first thing in the query and view strings.
    /// </summary>
    private string ComparisonString(string innerComparisonString) => $"ShowHiddenObjects=({_includesHiddenObjects});{innerComparisonString}";

    /// <summary>
    /// Creates a shallow copy; for something like the analysis services connection, backing caching information will be shared (as most of the relevant data is readonly), but the data connection and server information is a new clone.
    /// </summary>
    public IDatabaseConnectionInfo ShallowCopy() => new HiddenObjectsConnection((ICubeConnectionInfo)((IDatabaseConnectionInfo)_innerConnection).ShallowCopy(), _includesHiddenObjects);

    /// <inheritdoc />
    public object Clone() => new HiddenObjectsConnection(Cloner.CloneLikeXml<ICubeConnectionInfo>(_innerConnection), _includesHiddenObjects);
}

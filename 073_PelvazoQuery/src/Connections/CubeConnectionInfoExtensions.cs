/*
 * Provides the connection helpers used when querying cubes: extension methods derive keys and cube
 * ids, compare connections by their view comparison string, and load or save a default cube
 * connection in the user profile. Several wrapper classes hold an inner connection and forward
 * most members to it. Each one changes a few things, such as the Id, whether queries run as the
 * current user, or a fixed role, and some of them prefix the comparison strings so that wrapped
 * and unwrapped connections compare unequal. Null-object singletons stand in for a missing
 * perspective, perspective collection or configured cube. Caption refreshing asks CanQuery through
 * a factory taken from a state stack, which starts with a service that answers false for every
 * connection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Cloning;
using GarmeFen.Core.Localization;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Primitives;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace Pelvazo.Query.Connections
{
    /// <summary>
    /// Extension methods on cube connections. They read the current profile and the can-query
    /// service factory, which are shared static state.
    /// </summary>
    public static class CubeConnectionInfoExtensions
    {
        public const string DefaultCubeConnectionInfoKey = "DefaultCubeConnectionInfo";

        /// <summary>
        /// A null connection yields a key whose four fields are all null, so callers get a key back
        /// instead of an exception.
        /// </summary>
        public static ConnectionKey Key(this ICubeConnectionInfo cubeConnectionInfo)
        {
            return cubeConnectionInfo != null ? new ConnectionKey(cubeConnectionInfo.DatabaseName, cubeConnectionInfo.DatabaseCaption, cubeConnectionInfo.CubeName, cubeConnectionInfo.CubeCaption) : new ConnectionKey(null, null, null, null);
        }

        /// <summary>
        /// Equality rests only on ViewComparisonString. Two null connections are equal, and so are
        /// a null connection and a connection whose ViewComparisonString is null.
        /// </summary>
        public static bool EqualsConnection(
            this ICubeConnectionInfo cubeConnectionInfo,
            ICubeConnectionInfo otherConnection)
        {
            return ((cubeConnectionInfo != null ? cubeConnectionInfo.ViewComparisonString : null) ==
                    (otherConnection != null ? otherConnection.ViewComparisonString : null));
        }

        /// <summary>
        /// Returns null both when nothing is stored under the key and when the stored connection's
        /// server reports that the current user has no access.
        /// </summary>
        public static ICubeConnectionInfo DefaultCubeConnectionInfo(this IProfileOptions profileOptions)
        {
            var customOrDefault = profileOptions.GetCustomOrDefault<ICubeConnectionInfo>(DefaultCubeConnectionInfoKey);
            if (customOrDefault == null)
                return null;

            return customOrDefault.ServerConnectionInfo.CurrentUserHasAccess ? customOrDefault : null;
        }

        /// <summary>
        /// The value is set before Save runs, so the persisted profile contains the new default.
        /// </summary>
        public static void SaveDefault(this ICubeConnectionInfo cubeConnectionInfo)
        {
            Profile.CurrentOptions.SetCustom(DefaultCubeConnectionInfoKey, cubeConnectionInfo);
            Profile.CurrentOptions.Save(ProfileService.Static);
        }

        /// <summary>
        /// A new service is created on each call from the current factory. With the seeded factory
        /// this returns false.
        /// </summary>
        public static bool CanQuery(this ICubeConnectionInfo cubeConnectionInfo)
        {
            return (StaticCanQueryServiceFactory.Create()).CanQuery(cubeConnectionInfo);
        }

        /// <summary>
        /// With the seeded factory the service does nothing here, so no exception is raised.
        /// </summary>
        public static void EnsureCanQuery(this ICubeConnectionInfo cubeConnectionInfo)
        {
            StaticCanQueryServiceFactory.Create().EnsureCanQuery(cubeConnectionInfo);
        }

        /// <summary>
        /// A configured cube's Id is used unless its configuration is the NullConfiguredCube
        /// singleton, which is compared by reference. Otherwise the plain CubeName is used, and a
        /// null connection gives null. For example, an unconfigured connection to cube "Sales"
        /// gives "Sales".
        /// </summary>
        public static string CubeId(this ICubeConnectionInfo connection)
        {
            if (connection != null)
            {
                var cubeConnectionInfoWithConfiguration = connection as ICubeConnectionInfoWithConfiguration;
                string str;
                if (cubeConnectionInfoWithConfiguration == null || cubeConnectionInfoWithConfiguration.CubeConfiguration == NullConfiguredCube.Instance)
                    str = connection.CubeName;
                else
                    str = cubeConnectionInfoWithConfiguration.CubeConfiguration.Id.ToString();
                return str;
            }

            return null;
        }

        public static bool ShouldShowCubeBasedOnStorageType(
            this ICubeConnectionInfo cubeConnectionInfo)
        {
            return ServerConnectionInfo.ShouldShowServerBasedOnStorageType(cubeConnectionInfo.ServerConnectionInfo);
        }
    }

    /// <summary>
    /// Wraps a server connection so that it reports a chosen Id and IsVirtual true, and forwards
    /// everything else. ComparisonString is not changed, so comparisons still match the inner
    /// connection.
    /// </summary>
    public class CustomServerIdConnection : IServerConnectionInfo
    {
        private IServerConnectionInfo _innerConnection;

        public CustomServerIdConnection(IServerConnectionInfo innerConnection, Guid id)
        {
            _innerConnection = innerConnection;
            Id = id;
        }

        public Guid Id { get; }

        public string Server => _innerConnection.Server;

        public AnalysisServicesLoginType ConnectAsAccount => _innerConnection.ConnectAsAccount;

        public Security.IImpersonationCredentials ImpersonationCredentials => _innerConnection.ImpersonationCredentials;

        public int Timeout => _innerConnection.Timeout;

        public string ConnectionString => _innerConnection.ConnectionString;

        public OAuthTokenId AccessTokenReference => _innerConnection.AccessTokenReference;

        public bool RunQueryAsCurrentUser => _innerConnection.RunQueryAsCurrentUser;

        public bool CacheQueryResults => _innerConnection.CacheQueryResults;

        public bool CurrentUserHasAccess => _innerConnection.CurrentUserHasAccess;

        public bool ShowHiddenObjects => _innerConnection.ShowHiddenObjects;

        public LocalizableString Caption => _innerConnection.Caption;

        public string Path => _innerConnection.Path;

        public string ComparisonString => _innerConnection.ComparisonString;

        public StorageEngine StorageEngine => _innerConnection.StorageEngine;

        public string DefaultCatalog => _innerConnection.DefaultCatalog;

        public bool IsValid => _innerConnection.IsValid;

        public void EnsureValid()
        {
            _innerConnection.EnsureValid();
        }

        public bool IsVirtual => true;

        /// <summary>
        /// Deep-copies the inner connection through CloneLikeXml and keeps the same Id, so the
        /// clone reports the same identity.
        /// </summary>
        public object Clone()
        {
            return new CustomServerIdConnection(_innerConnection.CloneLikeXml(), Id);
        }
    }

    /// <summary>
    /// A null-object perspective with an empty Id and caption. Each Hidden* getter builds a new
    /// empty set, so anything added to a returned set is discarded.
    /// </summary>
    public class NullPerspective : IPerspective
    {
        private static NullPerspective _instance;

        NullPerspective()
        {
        }

        /// <summary>
        /// Created lazily on first access and reused after that.
        /// </summary>
        public static NullPerspective Instance => _instance ?? (_instance = new NullPerspective());

        public Guid Id => Guid.Empty;

        public LocalizableString Caption => LocalizableString.Empty;
        public ISet<CubeModel.IPelvazoMeasureGroup> HiddenMeasureGroups => new HashSet<CubeModel.IPelvazoMeasureGroup>();
        public ISet<CubeModel.IPelvazoMeasure> HiddenMeasures => new HashSet<CubeModel.IPelvazoMeasure>();
        public ISet<CubeModel.IPelvazoNamedSet> HiddenNamedSets => new HashSet<CubeModel.IPelvazoNamedSet>();
        public ISet<CubeModel.IPelvazoDimension> HiddenDimensions => new HashSet<CubeModel.IPelvazoDimension>();
        public ISet<CubeModel.IPelvazoHierarchy> HiddenHierarchies => new HashSet<CubeModel.IPelvazoHierarchy>();
    }

    public static class RequiresACubeConnection
    {
        public static void UpdateConnectionCaptions(
            this IRequiresACubeConnection connectionResource)
        {
            var connection = connectionResource.Connection;
            if (connection == null)
                return;
            UpdateConnectionCaptions(connection);
        }

        /// <summary>
        /// Captions are updated only when CanQuery allows it and a cube definition is found. Any
        /// exception is swallowed, so on failure the connection keeps its previous captions.
        /// </summary>
        public static void UpdateConnectionCaptions(
            this ICubeConnectionInfo connection)
        {
            try
            {
                if (connection != null && connection.CanQuery())
                {
                    var cubeDef = CubeDefinitionFactory.GetCubeDef(connection);
                    if (cubeDef != null)
                    {
                        connection.CubeCaption = cubeDef.LocalizableCaption;
                        connection.DatabaseCaption = cubeDef.DatabaseCaption;
                    }
                }
            }
            catch
            {
            }
        }
    }

    public static class UsesConnectionKeysExtensions
    {
        /// <summary>
        /// First refreshes the captions of every accessible connection. It then maps each refreshed
        /// key to itself and copies captions onto matching keys anywhere in the resource tree,
        /// matching by ConnectionKey equality.
        /// </summary>
        public static void UpdateConnectionKeyCaptions(this IUsesConnectionKeys resource)
        {
            resource.AccessibleConnections.ForEach(RequiresACubeConnection.UpdateConnectionCaptions);
            var dictionary = resource.AccessibleConnections.ToDictionarySafe(c => c.Key(), c => c.Key());
            // The resource must also derive from Resource, otherwise this cast throws
            // InvalidCastException.
            foreach (var connectionKey in ((GarmeFen.Core.Resources.Resource) resource).GetAllConnectionKeys())
            {
                ConnectionKey connectionKey2;
                if (dictionary.TryGetValue(connectionKey, out connectionKey2))
                {
                    connectionKey.DatabaseCaption = connectionKey2.DatabaseCaption;
                    // The cube caption is cloned, so the target key does not share a caption
                    // instance with the accessible connection.
                    connectionKey.CubeCaption = (CubeModel.LocalizableCubeString) connectionKey2.CubeCaption?.Clone();
                }
            }
        }

        /// <summary>
        /// Collects the resource's own keys, if it uses connection keys, plus the keys of embedded
        /// references, found recursively through ResourceForRead. Null keys and keys without a
        /// database or cube name are dropped, and Distinct removes duplicates.
        /// </summary>
        public static IEnumerable<ConnectionKey> GetAllConnectionKeys(this GarmeFen.Core.Resources.Resource resource)
        {
            return ((resource.IfIs<IUsesConnectionKeys, IEnumerable<ConnectionKey>>(r => r.ConnectionKeys) ??
                     Enumerable.Empty<ConnectionKey>()).Concat(
                        resource.GetEmbeddedReferences(false).Select(rr => rr.ResourceForRead).SelectMany(
                            GetAllConnectionKeys))).Where(ck => ck != null && ck.DatabaseName != null && ck.CubeName != null).Distinct();
        }
    }

    /// <summary>
    /// Identifies a cube by database name and cube item, independent of any server. It is
    /// serializable, with the cube held in an unknown-type wrapper.
    /// </summary>
    [Serializable]
    public class LogicalConnectionKey
    {
        private SerializableUnknownType<ICubeItem> _serializedCube;
        /// <summary>
        /// Cached hash, where 0 means not yet computed.
        /// </summary>
        private int _hashCode;

        public string DatabaseName { get; set; }

        public string DatabaseCaption { get; set; }

        /// <summary>
        /// Reads through SerializedCube. After the parameterless constructor it is null until
        /// serialization sets it, so this and CubeName/CubeCaption throw NullReferenceException
        /// before then.
        /// </summary>
        public ICubeItem Cube => SerializedCube.Value;

        public string CubeName => Cube.NativeCubeName;

        public string CubeCaption => Cube.Caption?.Value;

        public SerializableUnknownType<ICubeItem> SerializedCube
        {
            [ForXmlSerializationOnly] get { return _serializedCube; }
            [ForXmlSerializationOnly] set { _serializedCube = value; }
        }

        [ForXmlSerializationOnly]
        public LogicalConnectionKey()
        {

        }

        /// <summary>
        /// Both the database name and the cube are required. The caption may be null.
        /// </summary>
        public LogicalConnectionKey(string databaseName, [CanBeNull] string databaseCaption, ICubeItem cube)
        {
            if (databaseName == null)
                throw new ArgumentNullException("databaseName");
            if (cube == null)
                throw new ArgumentNullException("cube");
            DatabaseName = databaseName;
            DatabaseCaption = databaseCaption;
            SerializedCube = new SerializableUnknownType<ICubeItem>(cube);
        }

        /// <summary>
        /// A new query key is built on each call from the database fields and the cube's native
        /// name and caption.
        /// </summary>
        public ConnectionKey QueryConnectionKey => new ConnectionKey(DatabaseName, DatabaseCaption, Cube.NativeCubeName, new CubeModel.LocalizableCubeString(Cube.Caption));

        public ICubeConnectionInfo CreateCubeConnection(IServerConnectionInfo serverConnection)
        {
            return Cube.CreateCubeConnection(serverConnection, DatabaseName);
        }

        /// <summary>
        /// DatabaseCaption is ignored. Two keys are equal when the database names match exactly and
        /// the cubes are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj.IfIs<LogicalConnectionKey>(
                otherKey => (DatabaseName == otherKey.DatabaseName && Cube.Equals(otherKey.Cube)));
        }

        /// <summary>
        /// Combines a Jenkins hash of DatabaseName with the cube's hash and truncates the result to
        /// int. It is cached on first use, so DatabaseName should not change after the key has
        /// entered a hashed collection. A computed value of 0 is simply recomputed on each call.
        /// </summary>
        public override int GetHashCode()
        {
            if (_hashCode == 0)
            {
                _hashCode = (int)((long)Cryptography.JenkinsHash.GetHashCodeFromString(DatabaseName) ^ Cube.GetHashCode());
            }
            return _hashCode;
        }

        public override string ToString()
        {
            return $"DB: {DatabaseName} Cube: {Cube}";
        }
    }

    /// <summary>
    /// Wraps a server connection so that queries never run as the current user. Everything else is
    /// forwarded, except the comparison string and IsVirtual.
    /// </summary>
    public class NoUserSecurityServerConnection : IServerConnectionInfo
    {
        private IServerConnectionInfo _innerConnection;

        public NoUserSecurityServerConnection(IServerConnectionInfo innerConnection)
        {
            _innerConnection = innerConnection;
        }

        public Guid Id => _innerConnection.Id;

        public string Server => _innerConnection.Server;

        public int Timeout => _innerConnection.Timeout;

        public string ConnectionString => _innerConnection.ConnectionString;

        public OAuthTokenId AccessTokenReference => _innerConnection.AccessTokenReference;

        public Security.IImpersonationCredentials ImpersonationCredentials => _innerConnection.ImpersonationCredentials;

        public AnalysisServicesLoginType ConnectAsAccount => _innerConnection.ConnectAsAccount;

        public bool RunQueryAsCurrentUser => false;

        public bool CacheQueryResults => _innerConnection.CacheQueryResults;

        public bool IsValid => _innerConnection.IsValid;

        public bool CurrentUserHasAccess => _innerConnection.CurrentUserHasAccess;

        public bool ShowHiddenObjects => _innerConnection.ShowHiddenObjects;

        public LocalizableString Caption => _innerConnection.Caption;

        public string Path => _innerConnection.Path;

        /// <summary>
        /// The prefix keeps this connection distinct from the inner one in comparisons. For
        /// example, inner "S1" becomes "NoUserSecurity_S1".
        /// </summary>
        public string ComparisonString => "NoUserSecurity_" + _innerConnection.ComparisonString;

        public StorageEngine StorageEngine => _innerConnection.StorageEngine;

        public string DefaultCatalog => _innerConnection.DefaultCatalog;

        public void EnsureValid()
        {
            _innerConnection.EnsureValid();
        }

        public bool IsVirtual => true;

        public object Clone()
        {
            return new NoUserSecurityServerConnection(_innerConnection.CloneLikeXml());
        }
    }

    /// <summary>
    /// A null-object configured cube singleton. CubeId compares against Instance to detect "no
    /// configuration".
    /// </summary>
    public class NullConfiguredCube : IConfiguredCube
    {
        private static NullConfiguredCube _instance;

        NullConfiguredCube()
        {
        }

        public static NullConfiguredCube Instance => _instance ?? (_instance = new NullConfiguredCube());

        public Guid Id => Guid.Empty;

        public ICubeConnectionInfo Connection => null;

        public IPerspectiveCollection Perspectives => NullPerspectiveCollection.Instance;

        /// <summary>
        /// The setter discards values, so the getter always returns Guid.Empty.
        /// </summary>
        public Guid DefaultPerspectiveId
        {
            get { return Guid.Empty; }
            set { }
        }

        public string DateDimensionKeyFormat
        {
            get { return null; }
            set {      }
        }

        /// <summary>
        /// A new empty localizable string is returned on each access.
        /// </summary>
        public CubeModel.LocalizableCubeString CubeName => new CubeModel.LocalizableCubeString();

        /// <summary>
        /// Always returns null, so callers must handle a missing connection.
        /// </summary>
        public ICubeConnectionInfo CreateConfiguredCubeConnection(IServerConnectionInfo serverConnectionInfo,
            string database)
        {
            return null;
        }
    }

    /// <summary>
    /// A serializable collection of perspectives keyed by perspective Id. The interface indexer
    /// forwards to the keyed base lookup.
    /// </summary>
    [Serializable]
    public class SerializablePerspectiveCollection : SerializableUnknownTypeKeyedCollection<Guid, IPerspective>, IPerspectiveCollection
    {
        protected override Guid GetKeyForItem(IPerspective item)
        {
            return item.Id;
        }

        public SerializablePerspectiveCollection()
        {
        }

        IPerspective IPerspectiveCollection.this[Guid id] => base[id];
    }

    /// <summary>
    /// An empty read-only singleton. Lookup by Guid returns null for every id instead of throwing.
    /// </summary>
    public class NullPerspectiveCollection : System.Collections.ObjectModel.ReadOnlyCollection<IPerspective>, IPerspectiveCollection
    {
        private static NullPerspectiveCollection _instance;

        NullPerspectiveCollection()
            : base(new List<IPerspective>())
        {

        }

        public static NullPerspectiveCollection Instance => _instance ?? (_instance = new NullPerspectiveCollection());

        public IPerspective this[Guid id] => null;
    }

    public static class ServerConnectionInfoExtensions
    {
        /// <summary>
        /// Converts the login type to an impersonation type and builds a context. A Win32Exception
        /// is logged with the user name and rethrown as CubeConnectionFailedException, which
        /// carries a localized message formatted with the server and the error text and keeps the
        /// original as the inner exception. Other exceptions propagate unchanged.
        /// </summary>
        public static Security.UserImpersonationContext CreateConnectionImpersonationContext(this ISimpleServerConnectionInfo connectionInfo)
        {
            try
            {
                return new Security.UserImpersonationContextFactory().Create(connectionInfo.ConnectAsAccount.ToImpersonationType(), connectionInfo.ImpersonationCredentials);
            }
            catch (Win32Exception e)
            {
                Log.Information(e, "Error creating impersonation context for {UserName}", connectionInfo.ImpersonationCredentials.UserName);
                throw new CubeConnectionFailedException("Failed to create impersonation context for " + connectionInfo.ImpersonationCredentials.UserName, ConnectionsText.CubeServerConnectionFailed.FormatWith(connectionInfo.Server, e.Message), e);
            }
        }
    }

    /// <summary>
    /// Wraps a cube connection with a fixed role override. It reads through a NoUserSecurity server
    /// wrapper and prefixes every comparison string with the role, so connections with different
    /// roles never compare equal.
    /// </summary>
    public class SingleRoleConnection : ICubeConnectionInfoWithConfiguration
    {
        private ICubeConnectionInfo _innerConnection;
        private string _role;

        public SingleRoleConnection(ICubeConnectionInfo innerConnection, string role)
        {
            _innerConnection = innerConnection;
            _role = role;
        }

        public IServerConnectionInfo ServerConnectionInfo
        {
            get
            {
                // A new wrapper is built on each get, so RunQueryAsCurrentUser is false. The
                // setter stores the value on the inner connection unwrapped.
                return new NoUserSecurityServerConnection(_innerConnection.ServerConnectionInfo);

            }
            [param: AllowNull] set { _innerConnection.ServerConnectionInfo = value; }
        }

        public string Server => _innerConnection.Server;

        public string DatabaseName
        {
            get { return _innerConnection.DatabaseName; }
            set { _innerConnection.DatabaseName = value; }
        }

        public bool IsValid => _innerConnection.IsValid;

        public string DatabaseComparisonString => ComparisonString(_innerConnection.DatabaseComparisonString);

        public StorageEngine StorageEngine => _innerConnection.StorageEngine;

        public string RoleOverride => _role;

        public bool DisableAnnotationSecurity => _innerConnection.DisableAnnotationSecurity;

        public string DatabaseCaption
        {
            get { return _innerConnection.DatabaseCaption; }
            set { _innerConnection.DatabaseCaption = value; }
        }

        public void EnsureValid()
        {
            _innerConnection.EnsureValid();
        }

        public string CubeName
        {
            get { return _innerConnection.CubeName; }
            set { _innerConnection.CubeName = value; }
        }

        /// <summary>
        /// Falls back to NullConfiguredCube when the inner connection has no configuration.
        /// </summary>
        public IConfiguredCube CubeConfiguration
        {
            get
            {
                var configuredConnection = _innerConnection as ICubeConnectionInfoWithConfiguration;
                return configuredConnection == null ? NullConfiguredCube.Instance : configuredConnection.CubeConfiguration;
            }
        }

        public void RefreshCubeConfiguration()
        {
            (_innerConnection as ICubeConnectionInfoWithConfiguration)?.RefreshCubeConfiguration();
        }

        public string QueryComparisonString => ComparisonString(_innerConnection.QueryComparisonString);

        public string ViewComparisonString => ComparisonString(_innerConnection.ViewComparisonString);

        public CubeModel.LocalizableCubeString CubeCaption
        {
            get { return _innerConnection.CubeCaption; }
            set { _innerConnection.CubeCaption = value; }
        }

        public bool ReturnHiddenObjects => _innerConnection.ReturnHiddenObjects;

        /// <summary>
        /// Returns this when hidden objects are already returned. Otherwise it wraps the inner
        /// connection's hidden-object variant with the same role.
        /// </summary>
        public ICubeConnectionInfo WithHiddenObjects()
        {
            return ReturnHiddenObjects
                ? (ICubeConnectionInfo) this
                : new SingleRoleConnection(_innerConnection.WithHiddenObjects(), _role);
        }

        /// <summary>
        /// Always null, whatever token the inner connection holds.
        /// </summary>
        public OAuthTokenId AccessTokenReference => null;

        /// <summary>
        /// For example, role "Sales" and inner "Db=A" give "RoleOverride=Sales;Db=A". A null role
        /// concatenates as empty, giving "RoleOverride=;Db=A".
        /// </summary>
        private string ComparisonString(string innerComparisonString)
        {
            return "RoleOverride=" + _role + ";" + innerComparisonString;
        }

        /// <summary>
        /// The inner copy must be an ICubeConnectionInfo, otherwise the cast throws.
        /// </summary>
        public IDatabaseConnectionInfo ShallowCopy()
        {
            return new SingleRoleConnection((ICubeConnectionInfo) _innerConnection.ShallowCopy(), _role);
        }

        /// <summary>
        /// Deep-copies the inner connection through CloneLikeXml and keeps the role.
        /// </summary>
        public object Clone()
        {
            return new SingleRoleConnection(_innerConnection.CloneLikeXml(), _role);
        }
    }

    /// <summary>
    /// Supplies can-query services from the factory that is current on a static state stack.
    /// </summary>
    public static class StaticCanQueryServiceFactory
    {
        class NullCanQueryServiceFactory : ICanQueryServiceFactory
        {
            ICanQueryService ICanQueryServiceFactory.Create()
            {
                return new NullCanQueryService();
            }
        }

        class NullCanQueryService : ICanQueryService
        {
            public bool CanQuery(ICubeConnectionInfo connection)
            {
                return false;
            }
            public void EnsureCanQuery(ICubeConnectionInfo connection)
            {
            }
        }

        /// <summary>
        /// Seeded with a factory whose service returns false from CanQuery and does nothing in
        /// EnsureCanQuery.
        /// </summary>
        private static readonly Patterns.StateStack<ICanQueryServiceFactory> ServiceFactoryStack = new Patterns.StateStack<ICanQueryServiceFactory>(new NullCanQueryServiceFactory());

        public static ICanQueryService Create()
        {
            return ServiceFactoryStack.Current.Create();
        }

        /// <summary>
        /// Pushes a factory and returns the stack's IDisposable handle for that override.
        /// </summary>
        public static IDisposable Override(ICanQueryServiceFactory canQueryServiceFactory)
        {
            return ServiceFactoryStack.Override(canQueryServiceFactory);
        }
    }
}

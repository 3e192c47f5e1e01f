/*
 * Builds data managers and pooled Analysis Services connections for cube queries.
 * AdomdDataManagerFactory pairs a new query runner with a new data manager for a cube connection.
 * StaticAdomdDataManagerFactory exposes whichever factory its state stack currently holds as an
 * extension method on the connection. AdomdConnectionFactory finds an ADOMD connection pool by
 * sharing key in the shared or current-user cache, builds and caches one through
 * AdomdConnectionPoolFactory on a miss, and lends a connection from it. ConnectionSharingHelper
 * supplies the key and the sharing decision, ConnectionConfigProvider supplies pool sizes and the
 * cache timeout, and AmoConnectionPoolFactory builds comparable pools of ASServer objects.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Pooling;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Telemetry;
using GarmeFen.Resources;
using GarmeFen.Resources.Olap.Connection.Adomd;
using Pelvazo.Pooling;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Security;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace Pelvazo.Olap.Adomd
{
    using Adomd = Microsoft.AnalysisServices.AdomdClient;

    /// <summary>
    /// Registered as one instance exposed as IAdomdDataManagerFactory, so every data manager it
    /// builds receives the same three injected services.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAdomdDataManagerFactory) })]
    public class AdomdDataManagerFactory : IAdomdDataManagerFactory
    {
        // The same cache instance is handed to both the runner and the data manager built in
        // GetAdomdDataManager.
        private readonly ICanQueryCache _queryCache;
        private readonly IApplicationInsightsTelemetryClient _telemetryClient;
        private readonly ILongRunningQueryLoggingService _longRunningQueryLoggingService;

        public AdomdDataManagerFactory(ICanQueryCache canQueryCache,
                                       IApplicationInsightsTelemetryClient telemetryClient,
                                       ILongRunningQueryLoggingService longRunningQueryLoggingService)
        {
            _queryCache = canQueryCache;
            _telemetryClient = telemetryClient;
            _longRunningQueryLoggingService = longRunningQueryLoggingService;
        }

        // Returns null instead of throwing when the connection has no usable server info, so
        // callers must check the result; otherwise each call builds a fresh runner and manager.
        public IAdomdDataManager GetAdomdDataManager(ICubeConnectionInfo connection)
        {
            if (ServerConnectionInfo.IsNull(connection.ServerConnectionInfo))
            {
                return null;
            }

            // The runner is bound to this one connection and shares the query cache with the
            // manager it is passed to.
            AdomdQueryRunner runner = new AdomdQueryRunner(connection, _queryCache);

            return new AdomdDataManager(connection, runner, _queryCache, _telemetryClient, _longRunningQueryLoggingService);
        }
    }

    public static class StaticAdomdDataManagerFactory
    {
        /// <summary>
        /// Installs the given factory as the state stack's override and hands back the IDisposable
        /// that the stack returns.
        /// </summary>
        public static IDisposable Override(IAdomdDataManagerFactory factory)
        {
            return Factory.Override(factory);
        }

        /// <summary>
        /// The stack is seeded with null, so CreateAdomdDataManager relies on a factory having been
        /// installed through Override first.
        /// </summary>
        static readonly Patterns.StateStack<IAdomdDataManagerFactory> Factory = new Patterns.StateStack<IAdomdDataManagerFactory>(null);

        /// <summary>
        /// Forwards to the current factory, so it can return null for the same reason
        /// GetAdomdDataManager can.
        /// </summary>
        public static IAdomdDataManager CreateAdomdDataManager(this ICubeConnectionInfo connection)
        {
            return Factory.Current.GetAdomdDataManager(connection);
        }
    }

    public class AdomdConnectionFactory : IAdomdConnectionFactory
    {
        private IConnectionSharingHelper _sharingHelper;
        private IConnectionConfigProvider _connectionConfigProvider;
        private Pelvazo.Caching.ICacheProvider _cacheProvider;
        private readonly IAdomdConnectionPoolFactory _adomdConnectionPoolFactory;

        public AdomdConnectionFactory(IConnectionSharingHelper sharingHelper,
            IConnectionConfigProvider connectionConfigProvider,
            AdomdConnectionPoolFactory adomdConnectionPoolFactory,
            Pelvazo.Caching.ICacheProvider cacheProvider)
        {
            _sharingHelper = sharingHelper;
            _connectionConfigProvider = connectionConfigProvider;
            _cacheProvider = cacheProvider;
            _adomdConnectionPoolFactory = adomdConnectionPoolFactory;
        }

        //Make sure that each connection comes from the pool so there is only one connection and one user using that connection 
        //at any given time
        public IPooledResourceContext<Adomd.AdomdConnection> GetConnectionContext(ICubeConnectionInfo connectionInfo)
        {
            // RefreshPool builds the key and picks the cache the same way, so both methods address
            // the same cache entry.
            string sharingKey = GetSharingKey(connectionInfo);

            Caching.ICacheManager cache = GetCache(connectionInfo);

            // The as-cast turns a missing entry, or one of another type, into null, which leads to
            // a new pool being built.
            IResourcePool<Adomd.AdomdConnection> pool = cache[sharingKey] as IResourcePool<Adomd.AdomdConnection>;

            if (pool == null)
            {
                // Pool size bounds come from configuration: the minimum is fixed at 1 and the
                // maximum comes from application settings.
                pool = _adomdConnectionPoolFactory.GetConnectionPool(connectionInfo, _connectionConfigProvider.MinConnectionPoolSize, _connectionConfigProvider.MaxConnectionPoolSize);

                // Sliding expiry means an idle pool drops out of the cache once ConnectionTimeout
                // passes without access, and the next call builds a new one.
                cache.Insert(sharingKey, pool, Caching.CacheDependencies.Cube, Caching.CacheExpireType.Sliding, _connectionConfigProvider.ConnectionTimeout);
            }

            return pool.GetResourceContext();
        }

        /// <summary>
        /// Evicts the cached pool for this connection, so the next GetConnectionContext call builds
        /// a new pool with fresh connections.
        /// </summary>
        public void RefreshPool(IDatabaseConnectionInfo connectionInfo)
        {
            string sharingKey = GetSharingKey(connectionInfo);

            GetCache(connectionInfo).Remove(sharingKey);
        }

        ////This returns a unique string that is limited to where the underlying pool can be shared
        private string GetSharingKey(IDatabaseConnectionInfo connectionInfo)
        {
            // Adds the cube culture because each pool captures that culture when it is built; for
            // example, en-US and de-DE requests against one database get separate pools. A null
            // culture adds nothing to the key.
            return "Adomd" +
                   _sharingHelper.SharingKey(connectionInfo, false) +
                   GarmeFen.Core.Cultures.CurrentCultures.Cube?.ToString();
        }

        //Return the current user cache if connection should not share
        private Caching.ICacheManager GetCache(IDatabaseConnectionInfo connectionInfo)
        {
            // Cube security is passed as false, so any connection set to run queries as the
            // current user is cached per user rather than shared.
            if (!_sharingHelper.CanShare(connectionInfo, false))
            {
                return _cacheProvider.CurrentUser;
            }

            return _cacheProvider.Shared;
        }
    }

    /// <summary>
    /// Registered as one instance exposed as IAmoConnectionPoolFactory; each GetConnectionPool call
    /// still builds a separate pool.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAmoConnectionPoolFactory) })]
    public class AmoConnectionPoolFactory : IAmoConnectionPoolFactory
    {
        private readonly GarmeFen.Resources.DataSources.IAnalysisServicesAccessTokenPopulator _accessTokenPopulator;

        public AmoConnectionPoolFactory(GarmeFen.Resources.DataSources.IAnalysisServicesAccessTokenPopulator analysisServicesAccessTokenPopulator)
        {
            _accessTokenPopulator = analysisServicesAccessTokenPopulator;
        }

        // useConnectionUserCubeSecurity is passed to each ASServer the pool creates.
        public IResourcePool<ASServer> GetConnectionPool(IDatabaseConnectionInfo connectionInfo,
            bool useConnectionUserCubeSecurity,
            int minPooledItems,
            int maxPooledItems)
        {
            //Copy connection info so it can't be changed by other users later
            IDatabaseConnectionInfo clonedConnectionInfo = connectionInfo.ShallowCopy();

            // Disposal runs on a new thread, and the built pool is wrapped in
            // ThreadSharedResourcePool.
            return new ThreadSharedResourcePool<ASServer>(ResourcePoolBuilder.ResourcePool<ASServer>()
                .WithDisposalStrategy(new NewThreadDisposalStrategy())
                .WithMinimumPooledItems(minPooledItems)
                .WithMaximumPooledItems(maxPooledItems)
                .WithCreationDelay(150) //Errors if creating connections too fast so we throttle it slightly
                .Build(() =>
                {
                    // Runs whenever the pool needs a new item, and it reads the captured clone
                    // rather than the caller's object.
                    ASServer server = new ASServer(clonedConnectionInfo, useConnectionUserCubeSecurity, _accessTokenPopulator);

                    server.Connect();

                    // Connect can return without a live connection, so the server is disposed
                    // before the exception is thrown, preventing a half-built item from being left
                    // behind.
                    if (!server.Connected)
                    {
                        server.Dispose();
                        throw new OlapException("Failed to connect to Analysis Services server.", GarmeFen.Resources.Olap.OlapText.ConnectionError);
                    }

                    return server;
                }, ValidateAmoConnection));

            // Passed to Build as the validator, and it judges an ASServer only by its Connected
            // flag.
            bool ValidateAmoConnection(ASServer server)
            {
                return server.Connected;
            }
        }
    }

    /// <summary>
    /// Groups the AMO and ADOMD connection factories so callers can get both from one dependency.
    /// </summary>
    public class ConnectionFactory : IConnectionFactory
    {
        private IAmoConnectionFactory _amoConnectionFactory;
        private IAdomdConnectionFactory _adomdConnectionFactory;

        public ConnectionFactory(IAmoConnectionFactory amoConnectionFactory, IAdomdConnectionFactory adomdConnectionFactory)
        {
            _amoConnectionFactory = amoConnectionFactory;
            _adomdConnectionFactory = adomdConnectionFactory;
        }

        public IAmoConnectionFactory AmoConnectionFactory => _amoConnectionFactory;

        public IAdomdConnectionFactory AdomdConnectionFactory => _adomdConnectionFactory;
    }

    [SingleInstance(As = new[] { typeof(IConnectionSharingHelper) })]
    public class ConnectionSharingHelper : IConnectionSharingHelper
    {
        //This returns a unique string that is limited to where the underlying pool can be shared
        public string SharingKey(IDatabaseConnectionInfo connectionInfo, bool useConnectionUserCubeSecurity)
        {
            // The key joins the database comparison string with the cube security string, so
            // connections that differ in either get separate pools.
            return connectionInfo.DatabaseComparisonString +
                StaticASConnectionStringBuilder.Instance.CubeSecurityString(connectionInfo, useConnectionUserCubeSecurity);
        }

        public bool CanShare(IDatabaseConnectionInfo connectionInfo, bool useConnectionUserCubeSecurity)
        {
            // Sharing is allowed exactly when the user cannot change query results.
            return !QueryResultsAreAffectedByUser(connectionInfo, useConnectionUserCubeSecurity);
        }

        private static bool QueryResultsAreAffectedByUser(IDatabaseConnectionInfo connectionInfo, bool useConnectionUserCubeSecurity)
        {
            // Results depend on the user only when cube security is off and queries run as the
            // current user; with cube security on, this returns false and the pool can be shared.
            return !useConnectionUserCubeSecurity && connectionInfo.ServerConnectionInfo.RunQueryAsCurrentUser;
        }
    }

    [SingleInstance(As = new[] { typeof(IConnectionConfigProvider) })]
    public class ConnectionConfigProvider : IConnectionConfigProvider
    {
        private GarmeFen.Core.Settings.IApplicationSettings _settings;

        public ConnectionConfigProvider(GarmeFen.Core.Settings.IApplicationSettings settings)
        {
            _settings = settings;
        }

        // Settings hold minutes, so a value of 20 gives a 20-minute sliding cache expiry for
        // connection pools.
        public TimeSpan ConnectionTimeout => TimeSpan.FromMinutes(_settings.ConnectionTimeoutMinutes);
        public int MaxConnectionPoolSize => _settings.MaxConnectionPoolSize;
        public int MinConnectionPoolSize => 1;
    }

    public class AdomdConnectionPoolFactory : IAdomdConnectionPoolFactory
    {
        private readonly IEnumerable<IResourceLoanListener<Adomd.AdomdConnection>> _loanListeners;

        public AdomdConnectionPoolFactory(IEnumerable<IResourceLoanListener<Adomd.AdomdConnection>> loanListeners)
        {
            _loanListeners = loanListeners;
        }

        public IResourcePool<Adomd.AdomdConnection> GetConnectionPool(ICubeConnectionInfo connectionInfo,
            int minPooledItems,
            int maxPooledItems)
        {
            // Layers the pools: the plain pool is wrapped for thread sharing, and that is wrapped
            // so the injected loan listeners are notified of loans.
            return new NotifyingResourcePool<Adomd.AdomdConnection>(new ThreadSharedResourcePool<Adomd.AdomdConnection>(GetPlainConnectionPool(connectionInfo, minPooledItems, maxPooledItems)),
                _loanListeners);
        }

        /// <summary>
        /// Returns the bare pool with no thread-sharing wrapper and no loan listeners;
        /// GetConnectionPool adds both.
        /// </summary>
        internal static ResourcePool<Adomd.AdomdConnection> GetPlainConnectionPool(ICubeConnectionInfo connectionInfo,
            int minPooledItems,
            int maxPooledItems)
        {
            //Copy connection info so it can't be changed by other users later
            IDatabaseConnectionInfo clonedConnectionInfo = connectionInfo.ShallowCopy();
            // The cube culture is read on the calling thread when the pool is built, so
            // connections created later on other threads still use that culture.
            CultureInfo cubeCulture = GarmeFen.Core.Cultures.CurrentCultures.Cube;

            return ResourcePoolBuilder.ResourcePool<Adomd.AdomdConnection>()
                .WithDisposalStrategy(new NewThreadDisposalStrategy())
                .WithMinimumPooledItems(minPooledItems)
                .WithMaximumPooledItems(maxPooledItems)
                .WithCreationDelay(150) //Errors if creating connections too fast so we throttle it slightly
                .Build(() =>
                {
                    return CreateAdomdConnection(clonedConnectionInfo, cubeCulture);
                }, ValidateAdomdConnection);
        }

        private static Adomd.AdomdConnection CreateAdomdConnection(IDatabaseConnectionInfo clonedConnectionInfo, CultureInfo cubeCulture)
        {
            //Impersonating during open so that auth takes account of username or cube roles security.
            Adomd.AdomdConnection newConnection;

            // Impersonation wraps the whole open so authentication sees the impersonated identity,
            // with the culture scope nested inside it.
            using (clonedConnectionInfo.ServerConnectionInfo.CreateConnectionImpersonationContext())
            {
                // Sets the UI culture to invariant and the formatting culture to the cube culture
                // for the open, then restores both when the block ends.
                using (new ThreadCultureContext(CultureInfo.InvariantCulture, cubeCulture))
                {
                    Serilog.Log.Debug("Making new Adomd connection to {Server}/{DatabaseName} as {ConnectingUser}",
                        clonedConnectionInfo.Server,
                        clonedConnectionInfo.DatabaseName,
                        clonedConnectionInfo.ServerConnectionInfo.ConnectAsAccount == AnalysisServicesLoginType.CurrentUser ? ConnectAsAccount.CurrentUser.ToString() : clonedConnectionInfo.ServerConnectionInfo.ImpersonationCredentials.ToString());

                    // Cube security is passed as false here, matching the false used for the
                    // sharing key and cache choice in AdomdConnectionFactory.
                    string userConnectionString = StaticASConnectionStringBuilder.Instance.UserConnectionString(clonedConnectionInfo, false);

                    // A null connection string yields a connection built on an empty string that
                    // is never opened, and ValidateAdomdConnection then reports it as invalid
                    // because its state is not Open.
                    newConnection = new Adomd.AdomdConnection(userConnectionString ?? string.Empty);
                    if (userConnectionString != null)
                    {
                        // Token authentication and the hidden-objects flag are applied before
                        // Open, since they must be in place when the connection is established.
                        GarmeFen.Resources.DataSources.AnalysisServicesAccessTokenPopulator.Instance.WithAccessTokenAuth(newConnection, clonedConnectionInfo.ServerConnectionInfo);
                        if (clonedConnectionInfo.ReturnHiddenObjects)
                        {
                            newConnection.ShowHiddenObjects = true;
                        }

                        newConnection.Open();
                    }
                }
            }

            return newConnection;
        }

        private static bool ValidateAdomdConnection(Adomd.AdomdConnection connection)
        {
            // Only an open connection counts as valid; a closed or broken one fails this check.
            return connection.State == System.Data.ConnectionState.Open;
        }

        /// <summary>
        /// Scoped override of the current thread's UI and formatting cultures; disposing it puts
        /// back the values captured in the constructor.
        /// </summary>
        private class ThreadCultureContext : IDisposable
        {
            private readonly CultureInfo _originalContentCulture;
            private readonly CultureInfo _originalFormattingCulture;

            public ThreadCultureContext(CultureInfo contentCulture, CultureInfo formattingCulture)
            {
                // The originals are read before they are overwritten, which is what lets Dispose
                // restore them.
                _originalContentCulture = ContentCulture;
                _originalFormattingCulture = FormattingCulture;

                ContentCulture = contentCulture;
                FormattingCulture = formattingCulture;
            }

            private static CultureInfo ContentCulture
            {
                get => System.Threading.Thread.CurrentThread.CurrentUICulture;
                set => System.Threading.Thread.CurrentThread.CurrentUICulture = value;
            }

            private static CultureInfo FormattingCulture
            {
                get => System.Threading.Thread.CurrentThread.CurrentCulture;
                set => System.Threading.Thread.CurrentThread.CurrentCulture = value;
            }

            /// <summary>
            /// Writes to whichever thread calls Dispose, so it must run on the thread that created
            /// the context, as the using blocks above ensure.
            /// </summary>
            public void Dispose()
            {
                ContentCulture = _originalContentCulture;
                FormattingCulture = _originalFormattingCulture;
            }
        }
    }
}

/*
 * Hands out pooled ASServer contexts and keeps one pool per sharing key, either in a shared cache
 * or in the current user's cache. GetServerContext builds the key, picks the cache through the
 * sharing helper, then reuses the cached pool or creates and inserts a new one before taking a
 * resource context from it. The user and system entry points differ only in the cube-security
 * flag, which feeds the key, the cache choice and the pool. RefreshPool removes cached pools so
 * the next request builds a fresh one.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using GarmeFen.Resources.DataSources;
using Pelvazo.Caching;
using Pelvazo.Pooling;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Olap.Adomd
{
    /// <summary>AMO connection factory that uses connection pools that can handle both cube-level and user security</summary>
    [SingleInstance(As = new []{typeof(IAmoConnectionFactory)})]
    public class AmoConnectionFactory : IAmoConnectionFactory
    {
        private readonly IConnectionSharingHelper _sharingHelper;
        private readonly IConnectionConfigProvider _connectionConfigProvider;
        private readonly IAmoConnectionPoolFactory _amoConnectionPoolFactory;
        private readonly ICacheProvider _cacheProvider;

        public AmoConnectionFactory(IConnectionSharingHelper sharingHelper, IConnectionConfigProvider connectionConfigProvider,
            IAmoConnectionPoolFactory amoConnectionPoolFactory, ICacheProvider cacheProvider)
        {
            _sharingHelper = sharingHelper;
            _connectionConfigProvider = connectionConfigProvider;
            _amoConnectionPoolFactory = amoConnectionPoolFactory;
            _cacheProvider = cacheProvider;
        }

        /// <summary>Get an <see cref="ASServer" /> for query</summary>
        public IPooledResourceContext<ASServer> GetServerContextForUser(IDatabaseConnectionInfo connectionInfo)
        {
            return GetServerContext(connectionInfo, false);
        }

        /// <summary>Get an <see cref="ASServer" /> with increased connection-pool re-use, but cell-level security may not be available depending on your cube
        /// configuration.</summary>
        public IPooledResourceContext<ASServer> GetServerContextForSystem(IDatabaseConnectionInfo connectionInfo)
        {
            return GetServerContext(connectionInfo, true);
        }

        private IPooledResourceContext<ASServer> GetServerContext(IDatabaseConnectionInfo connectionInfo, bool useConnectionUserCubeSecurity)
        {
            var key = GetSharingKey(connectionInfo, useConnectionUserCubeSecurity);
            var cache = GetCache(connectionInfo, useConnectionUserCubeSecurity);
            // The as-cast gives null both for a missing entry and for an entry of another type,
            // and either case leads to a new pool.
            var pool = cache[key] as IResourcePool<ASServer>;
            if (pool is null)
            {
                // Pool size bounds come from the connection config and the security flag is passed
                // through to the pool's connections.
                pool = _amoConnectionPoolFactory.GetConnectionPool(connectionInfo, useConnectionUserCubeSecurity, _connectionConfigProvider.MinConnectionPoolSize, _connectionConfigProvider.MaxConnectionPoolSize);
                // The pool is tied to the cube cache dependency and expires under a sliding policy
                // after the configured connection timeout.
                cache.Insert(key, pool, CacheDependencies.Cube, CacheExpireType.Sliding, _connectionConfigProvider.ConnectionTimeout);
            }
            return pool.GetResourceContext();
        }

        public void RefreshPool(IDatabaseConnectionInfo connectionInfo)
        {
            // Both security variants are removed because each has its own key and possibly its own
            // cache.
            RefreshPool(connectionInfo, true);
            RefreshPool(connectionInfo, false);
        }

        public void RefreshPool(IDatabaseConnectionInfo connectionInfo, bool useConnectionUserCubeSecurity)
        {
            var key = GetSharingKey(connectionInfo, useConnectionUserCubeSecurity);
            var cache = GetCache(connectionInfo, useConnectionUserCubeSecurity);
            cache.Remove(key);
        }

        private string GetSharingKey(IDatabaseConnectionInfo connectionInfo, bool useConnectionUserCubeSecurity)
        {
            // The "Amo" prefix keeps these keys apart from other entries stored in the same cache.
            return "Amo" + _sharingHelper.SharingKey(connectionInfo, useConnectionUserCubeSecurity);
        }

        private ICacheManager GetCache(IDatabaseConnectionInfo connectionInfo, bool useConnectionUserCubeSecurity)
        {
            // Connections that can't be shared go to the current user's cache, so their pools are
            // reused only within that user's cache.
            if (!_sharingHelper.CanShare(connectionInfo, useConnectionUserCubeSecurity))
            {
                var userCache = _cacheProvider.CurrentUser;
                return userCache;
            }
            var cache = _cacheProvider.Shared;
            return cache;
        }
    }
}

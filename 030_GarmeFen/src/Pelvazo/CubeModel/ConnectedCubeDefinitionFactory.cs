/*
 * Returns the cube definition for a connection, keeping built definitions in a shared cache whose
 * key is a fixed prefix plus the connection's security hash. GetCubeDef first rejects invalid
 * server info and connections that cannot query. It then tries an unlocked cache lookup and only
 * on a miss enters LockedGetOrCreateCubeDef. That method re-checks the cache and otherwise builds
 * a definition from a cloned connection and caches it. The cube's last-update time is read over
 * AMO and falls back to today's date when that read fails.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Cloning;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Olap;
using Pelvazo.Caching;
using Pelvazo.Olap;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Amo;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Connections;

namespace Pelvazo.CubeModel
{
    [SingleInstance(As = new[] { typeof(ICubeDefinitionFactory) })]
    public class ConnectedCubeDefinitionFactory : ICubeDefinitionFactory
    {
        // One static lock for the whole type, so building a definition for any connection blocks
        // building for every other connection until it finishes.
        private static readonly object Mutex = new object();

        private const string CacheKeyPrefix = @"CubeDefinition:";

        private readonly ICubeSecurityHashHelper _cubeSecurityHashHelper;
        private readonly ICacheProvider _cacheProvider;
        private readonly ICanQueryService _canQueryService;
        private readonly IRequestCacheHelper _requestCacheHelper;

        public ConnectedCubeDefinitionFactory(ICubeSecurityHashHelper cubeSecurityHashHelper, ICacheProvider cacheProvider, ICanQueryService canQueryService, IRequestCacheHelper requestCacheHelper)
        {
            _cubeSecurityHashHelper = cubeSecurityHashHelper;
            _cacheProvider = cacheProvider;
            _canQueryService = canQueryService;
            _requestCacheHelper = requestCacheHelper;
        }

        public ICubeDefinition GetCubeDef(ICubeConnectionInfo connection)
        {
            // A null connection throws, but invalid server info returns null, so callers of
            // GetCubeDef must handle a null result.
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            if (GarmeFen.Core.Resources.DataSources.ServerConnectionInfo.IsNullOrInvalid(connection.ServerConnectionInfo))
            {
                return null;
            }

            // When the connection cannot query, a NullCubeDefinition over a cloned connection is
            // returned and nothing is put in the cache.
            if(!_canQueryService.CanQuery(connection))
            {
                var cleanConnection = Cloner.CloneLikeXml(connection);
                return new NullCubeDefinition(cleanConnection);
            }

            // This lookup runs without the lock so cache hits never wait on the mutex; only misses
            // pay for locking.
            var cubeDef = GetExisting(connection);
            if (cubeDef != null)
            {
                return cubeDef;
            }

            return LockedGetOrCreateCubeDef(connection);
        }

        private ICubeDefinition LockedGetOrCreateCubeDef(ICubeConnectionInfo connectionInfo)
        {
            ICubeDefinition cubeDefinition;
            lock (Mutex)
            {
                // It's possible that another thread created the def while this one
                // was waiting to lock. Since this is happening in a locked section,
                // if it's not in there, then we will be the first one to create it.
                cubeDefinition = GetExisting(connectionInfo);

                // Only reached inside the lock, so a definition is created only when the re-check
                // under the lock still finds nothing.
                cubeDefinition = cubeDefinition ?? CreateCubeDef(connectionInfo);
            }
            return cubeDefinition;
        }

        private CubeDefinition GetExisting(ICubeConnectionInfo connectionInfo)
        {
            try
            {
                // The "as" cast means a cached item of another type is treated as a miss, the same
                // as an absent entry.
                return CubeCaching.GetCubeItem(_cacheProvider.Shared, connectionInfo, CacheKey(connectionInfo)) as CubeDefinition;
            }
            catch (Exception ex) when (ex is OlapException || ex is Microsoft.AnalysisServices.AmoException)
            {
                // OLAP and AMO failures during lookup are treated as a cache miss rather than
                // surfaced to the caller.
                return null;
            }
        }

        private string CacheKey(ICubeConnectionInfo cubeConnectionInfo)
        {
            // For a security hash "abc" the key is "CubeDefinition:abc", so connections with equal
            // hashes map to the same key.
            return CacheKeyPrefix + _cubeSecurityHashHelper.AnalysisServicesSecurityHash(cubeConnectionInfo);
        }

        private ICubeDefinition CreateCubeDef(ICubeConnectionInfo connectionInfo)
        {
            //Connection info is a reference so clone for use by CubeDefinition
            ICubeConnectionInfo cubeConInfo = Cloner.CloneLikeXml(connectionInfo);

            // Both data managers are bound to the clone, not to the caller's connection object.
            IAdomdDataManager adomdDataManager = StaticAdomdDataManagerFactory.CreateAdomdDataManager(cubeConInfo);
            IAmoDataManager amoDataManager = AmoDataManagerFactory.CreateAmoDataManager(cubeConInfo);

            // The last-update time is read with the caller's connection, not the clone.
            CubeDefinition newCubeDef = new CubeDefinition(cubeConInfo, adomdDataManager, amoDataManager,
                GetLastUpdateTime(connectionInfo), _requestCacheHelper);

            // Runs while the caller still holds the mutex, so no other thread can insert the same
            // key between the re-check and this insert.
            CubeCaching.InsertCubeItem(_cacheProvider.Shared, connectionInfo, CacheKey(connectionInfo), newCubeDef); //insert into shared cache

            return newCubeDef;
        }

        private static DateTime GetLastUpdateTime(IDatabaseConnectionInfo databaseConnectionInfo)
        {
            try
            {
                // A separate AMO data manager is created just for this read; only OlapException is
                // caught, so any other exception propagates out of CreateCubeDef.
                return AmoDataManagerFactory.CreateAmoDataManager(databaseConnectionInfo).FetchCubeLastUpdated();
            }
            catch (OlapException)
            {
                // This error can happen due to security, permissions, connection failures, query timeout, etc.
                // Rather than showing the error to the user, today's date is used instead.
                return DateTime.Today;
            }
        }
    }
}

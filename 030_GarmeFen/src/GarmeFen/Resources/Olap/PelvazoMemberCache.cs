/*
 * Caches OLAP members by unique name in a concurrent dictionary kept in the shared cube cache for
 * one connection. The dictionary is created on first use by either AddMember or GetMember, and it
 * is scoped to the current request when one exists.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.Olap;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.Olap
{
    public class PelvazoMemberCache : IPelvazoMemberCache
    {
        private readonly ICubeConnectionInfo _connectionInfo;
        private readonly IRequestCacheHelper _requestCacheHelper;
        private const string NoRequestKey = "NoRequest";

        public PelvazoMemberCache(ICubeConnectionInfo connectionInfo, IRequestCacheHelper requestCacheHelper)
        {
            _connectionInfo = connectionInfo;
            _requestCacheHelper = requestCacheHelper;
        }

        public void AddMember(IPelvazoMember member)
        {
            // Indexer assignment replaces any earlier member with the same unique name.
            GetOrAddMemberCache()[member.UniqueName] = member;
        }

        public IPelvazoMember GetMember(string memberUniqueName)
        {
            return GetOrAddMemberCache().GetOrDefault(memberUniqueName);
        }

        private IDictionary<string, IPelvazoMember> GetOrAddMemberCache()
        {
            var cached = CubeCaching.GetCubeItem(CacheProvider.Shared, _connectionInfo, CacheKey) as ConcurrentDictionary<string, IPelvazoMember>;

            if (cached is not null) return cached;

            cached = new ConcurrentDictionary<string, IPelvazoMember>();

            // Request-scoped dictionaries depend on the request key; with no request, a single
            // shared dictionary is kept with a five-minute lifetime.
            if (_requestCacheHelper.IsRequestAvailable)
            {
                CubeCaching.InsertCubeItem(CacheProvider.Shared, _connectionInfo, CacheKey, cached,
                    new[]
                    {
                        CacheDependencies.Request(_requestCacheHelper.RequestKey)
                    });
            }
            else
            {
                CubeCaching.InsertCubeItem(CacheProvider.Shared, _connectionInfo, CacheKey, cached,
                    TimeSpan.FromMinutes(5));
            }

            return cached;
        }

        /// <summary>
        /// Must follow the same request check as GetOrAddMemberCache: request key "abc" gives
        /// "PelvazoMemberCache:abc", and no request gives "PelvazoMemberCache:NoRequest".
        /// </summary>
        private string CacheKey => "PelvazoMemberCache:" +
                                   (_requestCacheHelper.IsRequestAvailable ? _requestCacheHelper.RequestKey : NoRequestKey);
    }
}

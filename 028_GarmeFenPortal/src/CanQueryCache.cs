/*
 * Caches, per cube connection and effective query user, whether that user can query, as true,
 * false or null when nothing is known. SetCanQuery writes a bool to the shared cache and, under
 * the _requestContext.IsAvailable guard, a marker entry to the current user's cache. CanQuery
 * reads the shared cache first and then the user markers. Every key ends with the connection's
 * comparison string plus the query user as JSON, so entries are kept per query user. Entries
 * depend on cube and directory-access changes, and InvalidateCache drops them on demand.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Olap.Connection.Adomd;
using Pelvazo.Caching;
using Pelvazo.Olap;
using Pelvazo.Web.Core;
using static Pelvazo.Caching.CacheDependencies;
using static Pelvazo.Caching.CacheExpireType;
using static System.TimeSpan;
using static Pelvazo.JsonSerialization.JsonSerializerExtensions;

namespace GarmeFen.Portal
{
    [SingleInstance(As = [typeof(ICanQueryCache)])]
    public class CanQueryCache : ICanQueryCache
    {
        private readonly IRequestContext _requestContext;
        private readonly ICacheProvider _cacheProvider;
        private readonly IRequestCacheHelper _requestCacheHelper;
        private readonly IEffectiveQueryUserProvider _effectiveQueryUserProvider;

        private const string SharedCacheKeyPrefix = "NonRequestCanQuery_";
        private const string CanQueryCacheKeyPrefix = nameof(CanQuery);
        private const string CanNotQueryCacheKeyPrefix = "CannotQuery";

        public CanQueryCache(
            IRequestContext requestContext,
            ICacheProvider cacheProvider,
            IRequestCacheHelper requestCacheHelper,
            IEffectiveQueryUserProvider effectiveQueryUserProvider)
        {
            _requestContext = requestContext;
            _cacheProvider = cacheProvider;
            _requestCacheHelper = requestCacheHelper;
            _effectiveQueryUserProvider = effectiveQueryUserProvider;
        }

        private ICacheManager SharedCache => _cacheProvider.Shared;
        /// <summary>
        /// UserCache is only read or written under the _requestContext.IsAvailable guard.
        /// </summary>
        private IUserCache UserCache => _cacheProvider.CurrentUser;

        /// <summary>
        /// Removes the shared entry and the can-query marker; the cannot-query marker is left to
        /// its own dependencies.
        /// </summary>
        public void InvalidateCache(ICubeConnectionInfo connection)
        {
            SharedCache.Remove(SharedCacheKey(connection));
            if(_requestContext.IsAvailable)
                UserCache.Remove(CanQueryCacheKey(connection));
        }

        public void SetCanQuery(ICubeConnectionInfo connection, bool canQuery)
        {
            SharedCache.Remove(SharedCacheKey(connection));
            // One-minute sliding expiry; the entry also goes when the cube or directory-access
            // dependency fires.
            SharedCache.Insert(SharedCacheKey(connection), canQuery, BaseCacheDependencies(), Sliding, FromMinutes(1));

            if (_requestContext.IsAvailable)
            {
                // Only one of the two user markers is kept: the opposite one is removed before the
                // insert.
                if (canQuery)
                {
                    UserCache.Remove(CanNotQueryCacheKey(connection));
                    // The stored value is just the prefix string; CanQuery only tests whether the
                    // entry exists.
                    UserCache.Insert(CanQueryCacheKey(connection), CanQueryCacheKeyPrefix, BaseCacheDependencies(), Sliding, FromMinutes(5));

                }
                else
                {
                    UserCache.Remove(CanQueryCacheKey(connection));
                    // No expiry time is given. This marker also depends on the current request
                    // key, and its key starts with that request key, so it is only found under the
                    // same RequestKey.
                    UserCache.Insert(CanNotQueryCacheKey(connection), CanNotQueryCacheKeyPrefix, CanNotQueryCacheDependencies(), Sliding);
                }
            }
        }

        public bool? CanQuery(ICubeConnectionInfo connection)
        {
            // A shared bool wins over the user markers: a shared false returns false even while a
            // can-query marker is still cached.
            if (SharedCache[SharedCacheKey(connection)] is bool sharedCacheValue)
                return sharedCacheValue;

            if (_requestContext.IsAvailable)
            {
                if (UserCache[CanQueryCacheKey(connection)] != null)
                    return true;

                if (UserCache[CanNotQueryCacheKey(connection)] != null)
                    return false;
            }

            // Neither cache holds an answer.
            return null;
        }

        private PelvazoCacheDependency CanNotQueryCacheDependencies() => 
            BaseCacheDependencies().Or(Request(_requestCacheHelper.RequestKey));

        private static PelvazoCacheDependency BaseCacheDependencies() => 
            Cube.Or(DirectoryAccess);

        private string SharedCacheKey(ICubeConnectionInfo connection) => 
            SharedCacheKeyPrefix + ConnectionCacheKey(connection);

        private string CanQueryCacheKey(ICubeConnectionInfo connection) => 
            CanQueryCacheKeyPrefix + ConnectionCacheKey(connection);

        private string CanNotQueryCacheKey(ICubeConnectionInfo connection) => 
            _requestCacheHelper.RequestKey + CanNotQueryCacheKeyPrefix + ConnectionCacheKey(connection);

        /// <summary>
        /// Two users on the same connection get different keys whenever the JSON of their query
        /// user differs.
        /// </summary>
        private string ConnectionCacheKey(ICubeConnectionInfo connection) => 
            connection.QueryComparisonString + _effectiveQueryUserProvider.QueryUser(connection.ServerConnectionInfo).PelvazoToCleanJson();
    }
}

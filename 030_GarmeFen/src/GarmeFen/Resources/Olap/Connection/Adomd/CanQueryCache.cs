/*
 * Caches, for the current user, whether a cube connection can be queried, and reports a three-way
 * answer: true, false, or null when neither entry exists. Positive and negative results use
 * separate keys made from a prefix, the connection's comparison string and the effective query
 * user as JSON. Negative keys also include the request key, so a lookup in another request does
 * not find them. Setting either result removes the opposite entry first.
 */
using System;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Caching;
using Pelvazo.JsonSerialization;
using Pelvazo.Olap;

namespace GarmeFen.Resources.Olap.Connection.Adomd {
  public class CanQueryCache : ICanQueryCache {

    public CanQueryCache(ICacheProvider cacheProvider, IRequestCacheHelper requestCacheHelper, IEffectiveQueryUserProvider effectiveQueryUserProvider) {
      _cacheProvider = cacheProvider;
      _requestCacheHelper = requestCacheHelper;
      _effectiveQueryUserProvider = effectiveQueryUserProvider;
    }

    /// <summary>
    /// Only the positive entry is removed; a negative entry cached for this request stays in place.
    /// </summary>
    public void InvalidateCache(ICubeConnectionInfo connection) {
      CurrentUserCache.Remove(CanQueryCacheKey(connection));
    }

    public void SetCanQuery(ICubeConnectionInfo connection, Boolean canQuery) {
      if (canQuery) {
        CurrentUserCache.Remove(CanNotQueryCacheKey(connection));
        // A positive result slides out after five minutes without access, or goes when the cube or
        // directory-access dependencies change.
        CurrentUserCache.Insert(CanQueryCacheKey(connection), CanQueryCacheKeyPrefix, CanQueryCacheDependencies(), CacheExpireType.Sliding, TimeSpan.FromMinutes(5));
      }
      else {
        CurrentUserCache.Remove(CanQueryCacheKey(connection));
        CurrentUserCache.Insert(CanNotQueryCacheKey(connection), CanNotQueryCacheKeyPrefix, CanNotQueryCacheDependencies(), CacheExpireType.Sliding);
      }
    }

    public Boolean? CanQuery(ICubeConnectionInfo connection) {
      // The positive entry is checked first, so if both entries existed, true would win.
      if (CachedCanQuery(connection)) return true;
      if (CachedCannotQuery(connection)) return false;
      return null;
    }

    private Boolean CachedCanQuery(ICubeConnectionInfo connection) {
      return CurrentUserCache[CanQueryCacheKey(connection)] != null;
    }
    private Boolean CachedCannotQuery(ICubeConnectionInfo connection) {
      return CurrentUserCache[CanNotQueryCacheKey(connection)] != null;
    }

    private IUserCache CurrentUserCache {
      get { return _cacheProvider.CurrentUser; }
    }

    private PelvazoCacheDependency CanNotQueryCacheDependencies() {
      return CanQueryCacheDependencies().Or(CacheDependencies.Request(_requestCacheHelper.RequestKey));
    }

    private static PelvazoCacheDependency CanQueryCacheDependencies() {
      return CacheDependencies.Cube.Or(CacheDependencies.DirectoryAccess);
    }

    private String CanQueryCacheKey(ICubeConnectionInfo connection) {
      return CacheKey(CanQueryCacheKeyPrefix, connection);
    }
    private String CanNotQueryCacheKey(ICubeConnectionInfo connection) {
      return CacheKey(_requestCacheHelper.RequestKey + CanNotQueryCacheKeyPrefix, connection);
    }

    private String CacheKey(String cacheKeyPrefix, ICubeConnectionInfo connection) {
      // The cast to IDatabaseConnectionInfo throws InvalidCastException for a connection that does
      // not implement it.
      return cacheKeyPrefix + connection.QueryComparisonString + _effectiveQueryUserProvider.QueryUser(((IDatabaseConnectionInfo)connection).ServerConnectionInfo).PelvazoToCleanJson();
    }

    // region Private fields
    private ICacheProvider _cacheProvider;
    private IRequestCacheHelper _requestCacheHelper;
    private IEffectiveQueryUserProvider _effectiveQueryUserProvider;

    private const String CanQueryCacheKeyPrefix = "CanQuery";
    private const String CanNotQueryCacheKeyPrefix = "CannotQuery";

    // endregion Private fields
  }
}

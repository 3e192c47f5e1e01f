/*
 * Supplies ICanQueryCache instances from a stack of factories whose base entry builds a cache that
 * stores nothing, and Override pushes another factory. Create invokes whichever factory is
 * current, on each call.
 */
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Patterns;

namespace GarmeFen.Resources.Olap.Connection.Adomd;

public static class CanQueryCacheFactory
{
    private static readonly StateStack<Func<ICanQueryCache>> CacheFactoryStack = new StateStack<Func<ICanQueryCache>>(
        () => new NullCanQueryCache());

    public static ICanQueryCache Create()
    {
        return CacheFactoryStack.Current();
    }

    public static IDisposable? Override([AllowNull] Func<ICanQueryCache> canQueryCacheFactory)
    {
        return CacheFactoryStack.Override(canQueryCacheFactory);
    }

    private class NullCanQueryCache : ICanQueryCache
    {
        public void InvalidateCache(ICubeConnectionInfo connection)
        {
        }

        public void SetCanQuery(ICubeConnectionInfo connection, bool canQuery)
        {
        }

        /// <summary>
        /// Never remembers a result, so a CanQueryService using this cache probes the server on
        /// every check.
        /// </summary>
        public bool? CanQuery(ICubeConnectionInfo connection)
        {
            return null;
        }
    }
}

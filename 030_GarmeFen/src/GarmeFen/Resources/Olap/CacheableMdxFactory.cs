/*
 * Builds cacheable MDX query objects for a cube connection and picks a query type from the paging
 * rectangle. The public methods first build a QueryCache from the connection, then pass it on. The
 * internal overload decides whether to return a first-page wrapper, a full-result query or a plain
 * cell-set query.
 */
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Olap.Mdx;
using Pelvazo.Caching;
using System.Web;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;

namespace GarmeFen.Resources.Olap
{
    public static class CacheableMdxFactory
    {
        
        public static CacheableCellSetMdx CreateMdx(string mdx, string parameterizedMdx, IPagingRectangle pagingRectangle, ICubeConnectionInfo connection)
        {
            return CreateMdx(mdx, parameterizedMdx, pagingRectangle, CreateQueryCache(connection));
        }

        public static CacheableKpiMdx CreateKpiMdx(string mdx, NumberFormat desiredFormat, ICubeConnectionInfo connection)
        {
            return new CacheableKpiMdx(mdx, desiredFormat, CreateQueryCache(connection));
        }

        internal static CacheableCellSetMdx CreateMdx(string mdx, string parameterizedMdx, IPagingRectangle pagingRectangle, IQueryCache cache)
        {
            // A first page gets a FirstPageMdx wrapper around a full-result query only when the
            // rectangle is expanded by one. Otherwise it falls to the else branch.
            if (pagingRectangle.IsFirstPage && IsSafeToCacheFirstPage(pagingRectangle))
            {
                return new FirstPageMdx(mdx, new FullResultMdx(mdx, parameterizedMdx, cache), pagingRectangle, cache);
            }
            else
            {
                // An entire rectangle gets FullResultMdx. Any other page gets the base
                // CacheableCellSetMdx.
                return pagingRectangle.IsEntire ? (CacheableCellSetMdx)new FullResultMdx(mdx, parameterizedMdx, cache) : 
                                                     new CacheableCellSetMdx(mdx, cache);
            }
        }

        private static QueryCache CreateQueryCache(ICubeConnectionInfo connection)
        {
            return new QueryCache(GetCacheManager(connection), connection);
        }

        private static ICacheManager GetCacheManager(ICubeConnectionInfo connection)
        {
            // If the server connection does not cache query results, a new NullCacheManager is
            // used instead of the shared provider.
            return connection.ServerConnectionInfo.CacheQueryResults ? CacheProvider.Shared : new NullCacheManager();
        }

        private static bool IsSafeToCacheFirstPage(IPagingRectangle pagingRectangle)
        {
            return pagingRectangle.ExpandedByOne;
        }

        
    }
}

/*
 * Clears cached data for a data source when its resource is deleted. It handles both the editable
 * and the published resource type, and the container registers it as one shared instance. Each
 * delete call builds a cache scope from the resource's data, then invalidates the global and table
 * caches in that scope.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Invalidates cached content when a data source is deleted.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceDeleteHandler<DataSourceResource>), typeof(IResourceDeleteHandler<PublishedDataSourceResource>) })]
    public class DataSourceDeletedCacheInvalidator : IResourceDeleteHandler<DataSourceResource>, IResourceDeleteHandler<PublishedDataSourceResource>
    {
        private ICacheInvalidator _cacheInvalidator;

        private IDataSourceStateCacheScopeFactory _cacheScopeFactory;

        public DataSourceDeletedCacheInvalidator(ICacheInvalidator cacheInvalidator, IDataSourceStateCacheScopeFactory cacheScopeFactory)
        {
            _cacheInvalidator = cacheInvalidator;
            _cacheScopeFactory = cacheScopeFactory;
        }

        /// <summary>
        /// Invalidates the global cache and tables cache on HandleDelete
        /// </summary>
        /// <param name="dataSourceResource">The resource that was deleted</param>
        private void InvalidateDataSource(IDataSourceResource dataSourceResource)
        {
            // Both invalidations below run against this one scope.
            var cacheScope = _cacheScopeFactory.Create(dataSourceResource.Data);
            _cacheInvalidator.InvalidateGlobal(cacheScope);
            _cacheInvalidator.InvalidateTables(cacheScope);
        }


        /// <inheritdoc />
        public void HandleDelete(DataSourceResource resource)
        {
            // Both overloads share one path, so the two resource types are invalidated the same
            // way.
            InvalidateDataSource(resource);
        }

        /// <inheritdoc />
        public void HandleDelete(PublishedDataSourceResource resource)
        {
            InvalidateDataSource(resource);
        }
    }
}

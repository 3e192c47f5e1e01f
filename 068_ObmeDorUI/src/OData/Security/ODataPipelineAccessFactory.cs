/*
 * Loads OData pipeline access for a published model and caches it. ODataPipelineAccessFactory
 * opens the model's warehouse executor, reads every role mapping through a repository and folds
 * them into an ODataPipelineAccess. CachingODataPipelineAccessFactory is the type registered as
 * IODataPipelineAccessFactory; it wraps the plain factory and caches results by published model
 * id.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Resources;
using System.Threading;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Caching;

namespace ObmeDor.UI.OData.Security
{
    [SingleInstance]
    public class ODataPipelineAccessFactory
    {
        private IODataModelRoleMappingRepositoryFactory _oDataModelRoleMappingRepositoryFactory;
        private IModelWarehouseConnectionProvider _connectionProvider;

        public ODataPipelineAccessFactory(IODataModelRoleMappingRepositoryFactory oDataModelRoleMappingRepositoryFactory, IModelWarehouseConnectionProvider connectionProvider)
        {
            _oDataModelRoleMappingRepositoryFactory = oDataModelRoleMappingRepositoryFactory;
            _connectionProvider = connectionProvider;
        }

        public IODataPipelineAccess Create(PublishedModelResource publishedModelResource, CancellationToken cancellationToken)
        {
            // The executor is disposed when Create returns. The mappings are read into a list and
            // folded into the access object before that happens.
            using var warehouseExecutor = _connectionProvider.GetWarehouseExecutor(publishedModelResource);

            return ODataPipelineAccess.FromRoleMappings(
                _oDataModelRoleMappingRepositoryFactory
                    .Create(warehouseExecutor)
                    .GetAll(cancellationToken).ToList()
            );
        }
    }

    [SingleInstance(As = new[] { typeof(IODataPipelineAccessFactory) })]
    public class CachingODataPipelineAccessFactory : IODataPipelineAccessFactory
    {
        private ODataPipelineAccessFactory _oDataPipelineAccessFactory;
        private ICacheProvider _cache;

        public CachingODataPipelineAccessFactory(ODataPipelineAccessFactory oDataPipelineAccessFactory, ICacheProvider cache)
        {
            _oDataPipelineAccessFactory = oDataPipelineAccessFactory;
            _cache = cache;

        }

        public IODataPipelineAccess Create(PublishedModelResource publishedModelResource, CancellationToken cancellationToken)
        {
            // The key holds only the published model id, so every user of one model shares the
            // cached object, which covers all of that model's users.
            var cacheKey = $"ODATA_USER_ACCESS {publishedModelResource.Id}";
            var cachedResult = _cache.Shared[cacheKey] as IODataPipelineAccess;
            // On a miss, or when the entry under the key is not an IODataPipelineAccess, the
            // as-cast yields null and the access is rebuilt.
            if (cachedResult is not null)
                return cachedResult;

            cachedResult = _oDataPipelineAccessFactory.Create(publishedModelResource, cancellationToken);
            // The entry is kept for one minute under sliding expiry with an absolute limit, and it
            // is tied to the Cube cache dependency.
            _cache.Shared.Insert(cacheKey, cachedResult, CacheDependencies.Cube, CacheExpireType.SlidingWithAbsoluteExpiration, System.TimeSpan.FromMinutes(1));
            return cachedResult;
        }
    }
}

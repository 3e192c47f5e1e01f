/*
 * Caches, per data source id, the converted list of dimensions loaded through a proxy client, and
 * lets callers force a reload. GetDimensions shares one lazily started load per id among all
 * callers. RefreshFinancialDimensions invalidates the external "Dimensions" key for the source and
 * drops the local entry, so the next GetDimensions call loads afresh. Loads run under the
 * instance's own token, which Dispose cancels. The caller's token reaches the returned task only
 * through SoftCancel.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.DynamicsNav.Api.Dto;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Dto.Converters;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.ModelUpdating;
using Pelvazo.Primitives;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    [InstancePerLifetimeScope(As = new[] {typeof (IDynamicsNavDimensions), typeof (IDynamicsNavDimensionsRefresher)})]
    public class CachingDynamicsNavDimensions : IDynamicsNavDimensions, IDynamicsNavDimensionsRefresher, IDisposable
    {
        private IDynamicsNavDimensionsClient _dimensionsLoader;
        private IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;
        private IDynamicsNavDimensionsConverter _dimensionsConverter;
        private ICacheInvalidator _cacheInvalidator;

        private readonly CancellationTokenSource _cancellationTokenSource;
        // An entry stays until RefreshFinancialDimensions removes it, so a faulted or cancelled
        // load is handed to later callers of that id until then.
        private readonly ConcurrentDictionary<DomainObjectId, Lazy<Task<IReadOnlyList<IDynamicsNavDimension>>>> _cache;

        public CachingDynamicsNavDimensions(
            IDynamicsNavDimensionsClient client, IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter,
            IDynamicsNavDimensionsConverter dimensionsConverter,
            ICacheInvalidator cacheInvalidator)
        {
            _dimensionsLoader = client;
            _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
            _dimensionsConverter = dimensionsConverter;
            _cacheInvalidator = cacheInvalidator;
            _cancellationTokenSource = new CancellationTokenSource();
            _cache = new ConcurrentDictionary<DomainObjectId, Lazy<Task<IReadOnlyList<IDynamicsNavDimension>>>>();
        }

        public Task<IReadOnlyList<IDynamicsNavDimension>> GetDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            return _cache.GetOrAdd(dataSource.Id, _ => new Lazy<Task<IReadOnlyList<IDynamicsNavDimension>>>(() => LoadDimensions(dataSource))).Value.SoftCancel(cancellationToken);
        }

        private async Task<IReadOnlyList<IDynamicsNavDimension>> LoadDimensions(IConfiguredDataSource dataSource)
        {
            var settings = _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);
            var dimensions = await _dimensionsLoader.GetDimensions(dataSource, settings, TimeSpan.FromMinutes(60), _cancellationTokenSource.Token).ConfigureAwait(false);
            return dimensions.Select(_dimensionsConverter.FromSerializationModel).ToArray();
        }

        public void RefreshFinancialDimensions(IConfiguredDataSource dataSource)
        {
            _cacheInvalidator.InvalidateGlobalKey(dataSource, "Dimensions");
            // Callers already holding the old task keep its result; only calls made after the
            // removal start a new LoadDimensions. If no entry exists, TryRemove just returns
            // false.
            _cache.TryRemove(dataSource.Id, out _);
        }

        public void Dispose()
        {
            // Cancelling first signals any load still awaiting the proxy before the token source
            // is disposed.
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
        }
    }
}

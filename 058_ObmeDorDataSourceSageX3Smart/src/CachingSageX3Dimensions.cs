// Written from ISageX3Dimensions' callers and the NAV connector's CachingDynamicsNavDimensions (no implementation
// was in the tree): the source's dimensions and table links read once per data source through the data source
// process (ISageX3DimensionsClient), converted, and dropped on refresh so the next read asks the source again.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.SageX3.Smart.Dto;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.SageX3.Smart
{
    /// <summary>
    /// Autofac builds one instance per lifetime scope and hands it out as ISageX3Dimensions, so the
    /// caches below live as long as that scope. When the scope ends it disposes the instance, which
    /// cancels its loads.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(ISageX3Dimensions) })]
    public class CachingSageX3Dimensions : ISageX3Dimensions, IDisposable
    {
        // Each proxy call may run for up to an hour; dimensions and table links use the same
        // timeout.
        private static readonly TimeSpan ProxyTimeout = TimeSpan.FromMinutes(60);

        private readonly ISageX3DimensionsClient _client;
        private readonly IDataSourceSettingsCollectionConverter _settingsConverter;
        private readonly ISageX3DimensionConverter _dimensionConverter;
        private readonly ITableLinkConverter _tableLinkConverter;
        private readonly ICacheInvalidator _cacheInvalidator;
        // Every load uses this source's token rather than the caller's, so one caller cancelling
        // cannot abort a load that other callers share. Only Dispose cancels it.
        private readonly CancellationTokenSource _cancellationTokenSource = new();
        // Keyed by data source id. GetOrAdd may build several Lazy wrappers, but only the stored
        // one is ever read, so concurrent first callers share a single Task. A faulted Task stays
        // cached until a refresh removes it.
        private readonly ConcurrentDictionary<DomainObjectId, Lazy<Task<IReadOnlyList<SageX3Dimension>>>> _dimensions = new();
        private readonly ConcurrentDictionary<DomainObjectId, Lazy<Task<IReadOnlyList<TableLink>>>> _tableLinks = new();

        public CachingSageX3Dimensions(
            ISageX3DimensionsClient client,
            IDataSourceSettingsCollectionConverter settingsConverter,
            ISageX3DimensionConverter dimensionConverter,
            ITableLinkConverter tableLinkConverter,
            ICacheInvalidator cacheInvalidator)
        {
            _client = client;
            _settingsConverter = settingsConverter;
            _dimensionConverter = dimensionConverter;
            _tableLinkConverter = tableLinkConverter;
            _cacheInvalidator = cacheInvalidator;
        }

        // The cancellationToken is not passed on. For example, two calls for the same data source
        // get the same Task, so the proxy is asked only once.
        public Task<IReadOnlyList<SageX3Dimension>> GetDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
            => _dimensions.GetOrAdd(dataSource.Id, _ => new Lazy<Task<IReadOnlyList<SageX3Dimension>>>(() => LoadDimensions(dataSource))).Value;

        public Task<IReadOnlyList<TableLink>> DimensionTableLinks(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
            => _tableLinks.GetOrAdd(dataSource.Id, _ => new Lazy<Task<IReadOnlyList<TableLink>>>(() => LoadTableLinks(dataSource))).Value;

        private async Task<IReadOnlyList<SageX3Dimension>> LoadDimensions(IConfiguredDataSource dataSource)
        {
            var dimensions = await _client.GetAvailableDimensions(dataSource, _settingsConverter.ToSerializationModel(dataSource.Settings), ProxyTimeout, _cancellationTokenSource.Token)
                .ConfigureAwait(false);
            return dimensions.Select(_dimensionConverter.FromSerializationModel).ToArray();
        }

        private async Task<IReadOnlyList<TableLink>> LoadTableLinks(IConfiguredDataSource dataSource)
        {
            var links = await _client.DimensionTableLinks(dataSource, _settingsConverter.ToSerializationModel(dataSource.Settings), ProxyTimeout, _cancellationTokenSource.Token)
                .ConfigureAwait(false);
            return links.Select(_tableLinkConverter.FromSerializationModel).ToArray();
        }

        // Removes both entries, so the next GetDimensions or DimensionTableLinks starts a new
        // load. A caller already holding the old Task still gets its result.
        public void RefreshFinancialDimensions(IConfiguredDataSource dataSource)
        {
            _cacheInvalidator.InvalidateGlobalKey(dataSource, "Dimensions");
            _dimensions.TryRemove(dataSource.Id, out _);
            _tableLinks.TryRemove(dataSource.Id, out _);
        }

        public void Dispose()
        {
            // Cancels first, so loads still in flight see the cancellation before the token source
            // is disposed.
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
        }
    }
}

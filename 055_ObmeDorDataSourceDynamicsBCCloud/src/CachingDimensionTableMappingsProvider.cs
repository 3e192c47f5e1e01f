// Written from its callers (the add-financial-dimensions job factory, the load-metadata job), like the NAV
// connector's provider of the same name: the data source's table mappings, read once per data source and cached
// for the lifetime scope. The mappings pass through as the client returns them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.DynamicsBCCloud.Api.Dto;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.DataSource.DynamicsBcCloud.Smart
{
    /// <summary>
    /// One instance per lifetime scope, so the cache and its cancellation source live and end with
    /// that scope.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IDimensionTableMappingsProvider) })]
    public class CachingDimensionTableMappingsProvider : IDimensionTableMappingsProvider, IDisposable
    {
        private readonly IDynamicsBcCloudDimensionTableMappingsClient _dataSourceClient;
        private readonly IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;
        // Every read the cache starts runs on this token; only Dispose cancels it, and no caller's
        // token does.
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        // Keyed by data source id. GetOrAdd may run its factory twice under a race, but only the
        // stored Lazy's Value starts a read. Each data source is therefore read at most once per
        // scope, and a failed or cancelled task stays in the cache as well.
        private readonly ConcurrentDictionary<DomainObjectId, Lazy<Task<IReadOnlyList<DynamicsBcCloudTableMapping>>>> _cache =
            new ConcurrentDictionary<DomainObjectId, Lazy<Task<IReadOnlyList<DynamicsBcCloudTableMapping>>>>();

        public CachingDimensionTableMappingsProvider(IDynamicsBcCloudDimensionTableMappingsClient dataSourceClient,
            IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter)
        {
            _dataSourceClient = dataSourceClient;
            _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
        }

        // The caller's token is applied only through SoftCancel on the returned task and never to
        // the shared read, which runs on the provider's own token.
        public Task<IReadOnlyList<DynamicsBcCloudTableMapping>> GetAllMappings(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
            => _cache.GetOrAdd(dataSource.Id, _ => new Lazy<Task<IReadOnlyList<DynamicsBcCloudTableMapping>>>(() => ReadMappings(dataSource)))
                .Value.SoftCancel(cancellationToken);

        private async Task<IReadOnlyList<DynamicsBcCloudTableMapping>> ReadMappings(IConfiguredDataSource dataSource)
        {
            var settings = _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);
            // The timeout is fixed at 60 minutes. The caller's token is not passed because the
            // task is shared by every caller for this data source.
            var mappings = await _dataSourceClient.GetAllMappings(dataSource, settings, TimeSpan.FromMinutes(60), _cancellationTokenSource.Token).ConfigureAwait(false);
            // Copied to an array so the cached result can be enumerated any number of times.
            return mappings.ToArray();
        }

        public void Dispose()
        {
            // Cancelling first signals any read still in flight before the source is disposed;
            // clearing the cache then drops the stored tasks.
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cache.Clear();
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.DynamicsAx.Api;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    /// <summary>
    /// The organisation hierarchies of a data source, read once from the data source process and
    /// kept until refreshed. One instance per lifetime scope, registered as both interfaces so a
    /// refresh through either clears what the readers of that scope see.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IDynamicsAxOrgHierarchies), typeof(IDynamicsAxOrgHierarchiesRefresher) })]
    public class CachingDynamicsAxOrgHierarchies : IDynamicsAxOrgHierarchies, IDisposable
    {
        private readonly IDynamicsAxOrgHierarchiesClient _client;
        private readonly IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;
        private readonly IDynamicsAxOrgHierarchyConverter _orgHierarchyConverter;
        private readonly ICacheInvalidator _cacheInvalidator;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        // Keyed by data source id; the Lazy lets concurrent callers for one source share a single read.
        private readonly ConcurrentDictionary<DomainObjectId, Lazy<Task<IReadOnlyList<DynamicsAxOrgHierarchy>>>> _cache =
            new ConcurrentDictionary<DomainObjectId, Lazy<Task<IReadOnlyList<DynamicsAxOrgHierarchy>>>>();

        public CachingDynamicsAxOrgHierarchies(
            IDynamicsAxOrgHierarchiesClient client,
            IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter,
            IDynamicsAxOrgHierarchyConverter orgHierarchyConverter,
            ICacheInvalidator cacheInvalidator)
        {
            _client = client;
            _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
            _orgHierarchyConverter = orgHierarchyConverter;
            _cacheInvalidator = cacheInvalidator;
        }

        /// <summary>
        /// The read runs on the instance's token; the caller's token only stops this caller waiting.
        /// </summary>
        public Task<IReadOnlyList<DynamicsAxOrgHierarchy>> GetOrgHierarchies(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            return _cache.GetOrAdd(dataSource.Id, _ =>
                new Lazy<Task<IReadOnlyList<DynamicsAxOrgHierarchy>>>(() => ReadOrgHierarchies(dataSource))
            ).Value.SoftCancel(cancellationToken);
        }

        private async Task<IReadOnlyList<DynamicsAxOrgHierarchy>> ReadOrgHierarchies(IConfiguredDataSource dataSource)
        {
            var values = await _client
                .GetOrgHierarchies(dataSource, _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings),
                    TimeSpan.FromMinutes(60), _cancellationTokenSource.Token)
                .ConfigureAwait(false);
            return values.Select(_orgHierarchyConverter.FromSerializationModel).ToArray();
        }

        /// <summary>
        /// Clears the data source's cached org hierarchies key, then the entry here, so the next
        /// read asks the data source process again.
        /// </summary>
        public void RefreshOrgHierarchies(IConfiguredDataSource dataSource)
        {
            _cacheInvalidator.InvalidateGlobalKey(dataSource, CacheKeys.Ax6And7.OrgHierarchies);
            _cache.TryRemove(dataSource.Id, out _);
        }

        public void Dispose()
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
        }
    }
}

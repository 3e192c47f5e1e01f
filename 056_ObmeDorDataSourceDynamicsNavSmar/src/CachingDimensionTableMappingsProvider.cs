/*
 * Caches, per data source id, the task that loads that source's dimension table mappings through a
 * proxy client and converts them to domain mappings. GetAllMappings stores a lazily started task
 * in a concurrent dictionary keyed by the data source's Id, so every caller for the same id shares
 * one load and its result, a failure included. The load runs under the instance's own cancellation
 * token, not the caller's. The caller's token is applied only to the returned task, through
 * SoftCancel. Dispose cancels in-flight loads and empties the cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.DynamicsNav.Api.Dto;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Dto.Converters;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;
using Pelvazo.Primitives;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    [InstancePerLifetimeScope(As = new[] {typeof (IDimensionTableMappingsProvider)})]
    public class CachingDimensionTableMappingsProvider : IDimensionTableMappingsProvider, IDisposable
    {
        private IDynamicsNavDimensionTableMappingsClient _dataSourceClient;
        private IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;
        private IDynamicsNavTableMappingsConverter _tableMappingsConverter;
        
        private readonly CancellationTokenSource _cancellationTokenSource;
        // The Lazy wrapper matters because GetOrAdd may run its factory more than once when
        // callers race. Only the stored Lazy's Value is ever read, so ReadMappings starts once per
        // id.
        private readonly ConcurrentDictionary<DomainObjectId, Lazy<Task<IReadOnlyList<IDimensionTableMapping>>>> _cache;

        public CachingDimensionTableMappingsProvider(IDynamicsNavDimensionTableMappingsClient dataSourceClient, IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter, IDynamicsNavTableMappingsConverter tableMappingsConverter)
        {
            _dataSourceClient = dataSourceClient;
            _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
            _tableMappingsConverter = tableMappingsConverter;
            _cancellationTokenSource = new CancellationTokenSource();
            _cache = new ConcurrentDictionary<DomainObjectId, Lazy<Task<IReadOnlyList<IDimensionTableMapping>>>>();
        }      

        public Task<IReadOnlyList<IDimensionTableMapping>> GetAllMappings(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            return _cache.GetOrAdd(dataSource.Id, _ => new Lazy<Task<IReadOnlyList<IDimensionTableMapping>>>(()=> ReadMappings(dataSource))).Value.SoftCancel(cancellationToken);
        }

        private async Task<IReadOnlyList<IDimensionTableMapping>> ReadMappings(IConfiguredDataSource dataSource)
        {
            var settings = _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);
            // Settings are converted to their wire model first. The 60-minute value is the proxy
            // timeout, and ConfigureAwait(false) avoids resuming on the caller's context.
            var mappings = await _dataSourceClient.GetAllMappings(dataSource, settings, TimeSpan.FromMinutes(60), _cancellationTokenSource.Token).ConfigureAwait(false);
            return mappings.Select(_tableMappingsConverter.FromSerializationModel).ToArray();
        }       

        public void Dispose()
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cache.Clear();
        }
    }
}

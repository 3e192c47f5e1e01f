/*
 * Serves table collections for a data source and table, starting at most one client read per key
 * for each instance and sharing that read's task among all callers. Reads run on a token owned by
 * this instance rather than on the callers' tokens, so disposing the instance cancels any read
 * still running. Each result DTO is turned into a TableCollection by the table collection
 * converter.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.Dto;
using ObmeDor.ModelUpdating;
using Pelvazo.Threading.Tasks;
using Pelvazo.Utilities;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.TableCollections
{
    [InstancePerLifetimeScope(As = new[] { typeof(IDynamicsAxTableCollections) })]
    public class CachingDynamicsAxTableCollections : IDynamicsAxTableCollections, IDisposable
    {
        private readonly IDynamicsAxTableCollectionsClient client;
        private readonly IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter;
        private readonly ITableCollectionConverter tableCollectionConverter;
        private readonly ISmartVirtualTableIdConverter tableIdConverter;
        private readonly CancellationTokenSource _cancellationTokenSource;
        // Keyed by data source and table. With the Lazy wrapper, concurrent GetOrAdd calls for one
        // key start a single read, because only the Lazy that gets stored ever has its Value
        // taken.
        private readonly ConcurrentDictionary<String, Lazy<Task<TableCollection>>> _cache;

        public CachingDynamicsAxTableCollections(
            IDynamicsAxTableCollectionsClient client,
            IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter,
            ITableCollectionConverter tableCollectionConverter,
            ISmartVirtualTableIdConverter tableIdConverter)
        {
            this.client = client;
            this.dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
            this.tableCollectionConverter = tableCollectionConverter;
            this.tableIdConverter = tableIdConverter;

            _cancellationTokenSource = new CancellationTokenSource();
            _cache = new ConcurrentDictionary<String, Lazy<Task<TableCollection>>>();
        }

        public Task<TableCollection> GetTableCollection(
            IConfiguredDataSource dataSource,
            VirtualTableId tableId,
            CancellationToken cancellationToken)
        {
            // The key is the string form of the data source id followed directly by the encoded
            // table id.
            String key = $"{dataSource.Id}{tableId.EncodedId}";
            // The stored task is reused by every later call with the same key, and nothing here
            // removes or expires it. The caller's token is applied only through SoftCancel on the
            // returned task, never to the shared read.
            return _cache.GetOrAdd(key, _ => new Lazy<Task<TableCollection>>(
                    () => ReadTableCollection(dataSource, tableId)))
                .Value.SoftCancel(cancellationToken);
        }

        private async Task<TableCollection> ReadTableCollection(IConfiguredDataSource dataSource, VirtualTableId tableId)
        {
            DataSourceSettingCollection dataSourceSettings =
                this.dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);
            Pelvazo.DataSource.DynamicsAx.Api.Dto.TableId dynamicsAxTableId = this.tableIdConverter.ToSerializationModel(tableId);
            // The proxy call gets a 60-minute timeout and the instance token, and its result
            // passes through Safe with the table collection converter.
            TableCollection dynamicsAxTableCollections = (await this.client.GetTableCollection(dataSource, dynamicsAxTableId, dataSourceSettings, TimeSpan.FromMinutes(60), _cancellationTokenSource.Token).ConfigureAwait(false))
                .Safe(this.tableCollectionConverter.FromSerializationModel);

            return dynamicsAxTableCollections;
        }

        // Cancels reads still in flight before disposing the token source. Tasks already cached
        // stay in the dictionary.
        public void Dispose()
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
        }
    }
}

/*
 * Fetches the relationships between a set of tables from a remote data source and converts them to
 * the application's SourceRelationship model. The table ids and data source settings are turned
 * into serialization DTOs and sent through the relationships client. Each returned DTO is then
 * converted back.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.UI.DataSource
{
    public class DataSourceRelationshipsProvider : IDataSourceRelationshipsProvider
    {
        private IHasRelationshipsClient _dataSourceClient;
        private IVirtualTableIdConverter _virtualTableIdConverter;
        private ISourceRelationshipConverter _sourceRelationshipConverter;
        private IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;

        public DataSourceRelationshipsProvider(IHasRelationshipsClient dataSourceClient,
            IVirtualTableIdConverter virtualTableIdConverter,
            ISourceRelationshipConverter sourceRelationshipConverter,
            IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter)
        {
            _dataSourceClient = dataSourceClient;
            _virtualTableIdConverter = virtualTableIdConverter;
            _sourceRelationshipConverter = sourceRelationshipConverter;
            _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
        }

        public async Task<IEnumerable<SourceRelationship>> GetRelationshipsFromDataSource(
            IConfiguredDataSource dataSource,
            IEnumerable<Pelvazo.DataSource.Api.Common.Schema.VirtualTableId> tableIds,
            CancellationToken cancellationToken)
        {
            // A data source without relationship support gets an empty result and triggers no
            // remote call.
            if (!dataSource.Capabilities.HasRelationships)
            {
                return Array.Empty<SourceRelationship>();
            }

            // This Select is deferred, so the ids are converted only when the client or proxy
            // enumerates the sequence.
            var dtoTableIds = tableIds.Select(_virtualTableIdConverter.ToSerializationModel);
            var dataSourceSettingsDto = _dataSourceSettingsCollectionConverter.ToSerializationModel(
                dataSource.Settings);
            // The ten-hour value goes to the client as the proxy timeout. The Select on the task
            // maps its result once the task completes. The inner Select is also deferred, so each
            // relationship is converted only as the caller enumerates it.
            return await _dataSourceClient
                .ReadRelationshipsBetween(dataSource, dtoTableIds, dataSourceSettingsDto,
                    TimeSpan.FromHours(10), cancellationToken)
                .Select(relationships => relationships
                    .Select(_sourceRelationshipConverter.FromSerializationModel))
                .ConfigureAwait(false);
        }
    }
}

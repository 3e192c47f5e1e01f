#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.UI.DataSource
{
    /// <summary>
    /// Reads the lookups a data source declares on a loader's primary table, for that table's columns,
    /// and converts them to the domain model (the lookups side of DataSourceRelationshipsProvider).
    /// </summary>
    public class DataSourceLookupsProvider : ISourceLookupsProvider
    {
        private readonly IHasLookupsClient _dataSourceClient;
        private readonly IVirtualTableIdConverter _virtualTableIdConverter;
        private readonly ISourceLookupConverter _sourceLookupConverter;
        private readonly IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;

        public DataSourceLookupsProvider(IHasLookupsClient dataSourceClient,
            IVirtualTableIdConverter virtualTableIdConverter,
            ISourceLookupConverter sourceLookupConverter,
            IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter)
        {
            _dataSourceClient = dataSourceClient;
            _virtualTableIdConverter = virtualTableIdConverter;
            _sourceLookupConverter = sourceLookupConverter;
            _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
        }

        public async Task<IEnumerable<SourceLookup>> GetSourceLookups(IFromDataSourceTableLoader loader, CancellationToken cancellationToken)
        {
            var dataSource = loader.DataSource.Resolve();
            // Sources without lookup support, and loaders with no primary table yet, give no lookups.
            if (!dataSource.Capabilities.HasLookups || loader.PrimarySourceTable == null)
            {
                return Array.Empty<SourceLookup>();
            }

            var columnNames = loader.PrimarySourceTableSchema?.Columns.Select(c => c.Name).ToList() ?? new List<string>();
            var dataSourceSettingsDto = _dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);
            return await _dataSourceClient
                .GetLookups(dataSource, _virtualTableIdConverter.ToSerializationModel(loader.PrimarySourceTable), columnNames,
                    dataSourceSettingsDto, TimeSpan.FromHours(10), cancellationToken)
                .Select(lookups => lookups.Select(_sourceLookupConverter.FromSerializationModel))
                .ConfigureAwait(false);
        }
    }
}

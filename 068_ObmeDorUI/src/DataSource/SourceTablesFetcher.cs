/*
 * Loads the table list of a configured data source from its data source process. FetchSourceTables
 * converts the settings to their serialization model and asks IDataSourceTableSchemasClient for
 * the tables. It then maps each returned DTO through ISourceTableConverter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon;
using ISourceTable = ObmeDor.UI.DataSource.RemoteDataSourceCommon.ISourceTable;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

namespace ObmeDor.UI.DataSource
{
    [InstancePerLifetimeScope(As = new[] { typeof(ISourceTablesFetcher) })]
    public class SourceTablesFetcher : ISourceTablesFetcher
    {
        private readonly IDataSourceTableSchemasClient dataSourceClient;
        private readonly ISourceTableConverter sourceTableConverter;
        private readonly IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter;

        public SourceTablesFetcher(IDataSourceTableSchemasClient dataSourceClient, ISourceTableConverter sourceTableConverter, IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter)
        {
            this.dataSourceClient = dataSourceClient;
            this.sourceTableConverter = sourceTableConverter;
            this.dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
        }

        public async Task<IReadOnlyList<ISourceTable>> FetchSourceTables(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            var settingCollectionDto = dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);
            // Allows up to ten hours for the call; only the caller's token can end it sooner.
            var sourceTables = await dataSourceClient.GetTables(dataSource, settingCollectionDto, System.TimeSpan.FromHours(10.0), cancellationToken).ConfigureAwait(false);
            // ToList materializes the mapping in the client's order, so the converter runs once
            // per table. An empty result gives an empty list.
            return sourceTables.Select(sourceTableConverter.FromSerializationModel).ToList();
        }
    }
}

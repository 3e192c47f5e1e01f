/*
 * Supplies descriptions for a list of tables of a configured data source, choosing one of two
 * paths by capability. When descriptions are not supplied on demand, they are built locally from
 * the table list the data source already holds. Otherwise, ids and settings are converted to DTOs,
 * fetched through the table-descriptions client with a sixty-minute proxy timeout, and converted
 * back.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Schema;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.UI.DataSource
{
    [InstancePerLifetimeScope(As = new[] {typeof(ISourceTableDescriptionsProvider)})]
    public class SourceTableDescriptionsProvider : ISourceTableDescriptionsProvider
    {
        private IHasTableDescriptionsClient _dataSourceClient;
        private IVirtualTableIdConverter _virtualTableIdConverter;
        private ISourceTableDescriptionConverter _sourceTableDescriptionConverter;
        private IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;

        public SourceTableDescriptionsProvider(IHasTableDescriptionsClient dataSourceClient,
            IVirtualTableIdConverter virtualTableIdConverter,
            ISourceTableDescriptionConverter sourceTableDescriptionConverter,
            IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter)
        {
            _dataSourceClient = dataSourceClient;
            _virtualTableIdConverter = virtualTableIdConverter;
            _sourceTableDescriptionConverter = sourceTableDescriptionConverter;
            _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
        }

        public async Task<IEnumerable<SourceTableDescription>> ReadTableDescriptions(IConfiguredDataSource dataSource,
            IReadOnlyList<Pelvazo.DataSource.Api.Common.Schema.VirtualTableId> tableIds,
            CancellationToken cancellationToken)
        {
            // This branch makes no remote call; the locally built sequence is returned as the
            // completed result.
            if (!dataSource.Capabilities.TableDescriptions.SuppliedOnDemand)
            {
                return GetFromTableList(dataSource, tableIds);
            }

            return await ReadTableDescriptionsRemote(dataSource, tableIds, cancellationToken)
                .ConfigureAwait(false);
        }

        // This method is not async: it returns the client's task with the projection applied, and
        // the public method awaits it.
        private Task<IEnumerable<SourceTableDescription>> ReadTableDescriptionsRemote(IConfiguredDataSource dataSource,
            IReadOnlyList<Pelvazo.DataSource.Api.Common.Schema.VirtualTableId> tableIds,
            CancellationToken cancellationToken)
        {
            var dataSourceSettingsDto = _dataSourceSettingsCollectionConverter
                .ToSerializationModel(dataSource.Settings);
            var dtoTableIds =
                tableIds.Select(_virtualTableIdConverter.ToSerializationModel);
            // The Select on the task converts the returned list after the task completes. The
            // inner Select is deferred, so each description is converted only when enumerated.
            return _dataSourceClient
                .ReadTableDescriptions(dataSource, dtoTableIds, dataSourceSettingsDto,
                    System.TimeSpan.FromMinutes(60),
                    cancellationToken)
                .Select(readTableDescriptions => readTableDescriptions
                    .Select(_sourceTableDescriptionConverter.FromSerializationModel));
        }

        private static IEnumerable<SourceTableDescription> GetFromTableList(IConfiguredDataSource dataSource,
            IEnumerable<Pelvazo.DataSource.Api.Common.Schema.VirtualTableId> tableIds)
        {
            // A hash set gives fast lookups and collapses duplicate requested ids into one.
            var tableIdSet = tableIds.ToHashSet();
            // Results follow the order of the data source's own table list, not the order of
            // tableIds. Requested ids missing from that list are dropped: asking for [C, A] when
            // the list holds A and B returns just A. The query is deferred and runs again on each
            // enumeration.
            return dataSource.SourceTables.Tables.Where(t => tableIdSet.Contains(t.TableId))
                .Select(t =>
                    new SourceTableDescription(t.TableId, t.Description, t.Label));
        }
    }
}

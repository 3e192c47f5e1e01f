/*
 * Gets a data source's default filter for one table and returns it as a mutable loader clause
 * group. When the data source supports default filters, the table id and settings are converted to
 * DTOs and the filter is read through the default-filters client with a sixty-minute proxy
 * timeout. The result then passes through two converters: first to a DefaultClause model, then to
 * the root loader filter form.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Filter;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters.Filter;

namespace ObmeDor.UI.DataSource
{
    /// <summary>
    /// Autofac registers one instance per lifetime scope, exposed only as
    /// IDefaultSourceFilterProvider.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] {typeof(IDefaultSourceFilterProvider)})]
    public class DefaultSourceFilterProvider : IDefaultSourceFilterProvider
    {
        IDefaultSourceToRootLoaderFilterConverter _defaultSourceToRootLoaderFilterConverter;
        private IHasDefaultFiltersClient _dataSourceClient;
        private IVirtualTableIdConverter _virtualTableIdConverter;
        private IDefaultClauseConverter _defaultClauseConverter;
        private IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;

        public DefaultSourceFilterProvider(IDefaultSourceToRootLoaderFilterConverter defaultSourceToRootLoaderFilterConverter,
            IHasDefaultFiltersClient dataSourceClient,
            IVirtualTableIdConverter virtualTableIdConverter,
            IDefaultClauseConverter defaultClauseConverter,
            IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter)
        {
            _defaultSourceToRootLoaderFilterConverter = defaultSourceToRootLoaderFilterConverter;
            _dataSourceClient = dataSourceClient;
            _virtualTableIdConverter = virtualTableIdConverter;
            _defaultClauseConverter = defaultClauseConverter;
            _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
        }

        public async Task<IMutableClauseGroup<LoaderClause>> GetDefaultFilter(IConfiguredDataSource dataSource,
            Pelvazo.DataSource.Api.Common.Schema.VirtualTableId sourceTable,
            IReadOnlyList<string> columnNames,
            CancellationToken cancellationToken)
        {
            // Without default-filter support, no remote call is made and an empty group is
            // returned.
            if (!dataSource.Capabilities.HasDefaultFilters)
            {
                return EmptyFilter;
            }

            var dtoTableId = _virtualTableIdConverter.ToSerializationModel(sourceTable);
            var dataSourceSettingsDto = _dataSourceSettingsCollectionConverter.ToSerializationModel(
                dataSource.Settings);
            var defaultFilterDto = await _dataSourceClient.GetDefaultFilter(dataSource, dtoTableId,
                    dataSourceSettingsDto, columnNames, TimeSpan.FromMinutes(60), cancellationToken)
                .ConfigureAwait(false);
            // This order is required: the DTO must first become the domain default clause group,
            // because the root loader converter takes that model rather than the DTO.
            var defaultFilter = _defaultClauseConverter.FromSerializationModel(defaultFilterDto);
            return _defaultSourceToRootLoaderFilterConverter.Convert(defaultFilter);
        }

        // This is a property, not a cached field. Each access creates a new group with a fresh
        // Guid, so callers that change the returned group never share state.
        private static IMutableClauseGroup<LoaderClause> EmptyFilter =>
            ClauseGroup.CreateClauseGroup<LoaderClause>(Guid.NewGuid());
    }
}

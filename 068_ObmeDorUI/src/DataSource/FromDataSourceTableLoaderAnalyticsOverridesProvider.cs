/*
 * Builds analytics overrides for a from-data-source table loader by asking the loader's data
 * source for analytics on its primary table and turning the reply into overrides.
 * GetAnalyticsOverrides returns an empty set of overrides if the loader has no primary table or
 * schema, or if the data source's latest metadata reports no analytics capability. Otherwise it
 * converts the table id, the schema's columns and the effective data source settings into
 * serialization models and calls the analytics client with a sixty-minute proxy timeout. It then
 * converts the reply back and passes it to the overrides generator. Only the injected services are
 * shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.ModelUpdating;
using ObmeDor.DataSource;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

namespace ObmeDor.UI.DataSource
{
    internal class FromDataSourceTableLoaderAnalyticsOverridesProvider : IFromDataSourceTableLoaderAnalyticsOverridesProvider
    {
        private readonly ILatestDataSourceMetadataProvider _metadataProvider;
        private readonly IAnalyticsOverridesGenerator _analyticsOverridesGenerator;
        private readonly IHasAnalyticsClient _dataSourceClient;
        private readonly IVirtualTableIdConverter _virtualTableIdConverter;
        private readonly IAnalyticsRequestColumnConverter _analyticsColumnConverter;
        private readonly ISourceAnalyticsConverter _sourceAnalyticsConverter;
        private readonly IDataSourceSettingsCollectionConverter _dataSourceSettingsCollectionConverter;
        private readonly IEffectiveDataSourceSettingsProvider _effectiveDataSourceSettingsProvider;

        public FromDataSourceTableLoaderAnalyticsOverridesProvider(ILatestDataSourceMetadataProvider metadataProvider,
                                                                   IAnalyticsOverridesGenerator analyticsOverridesGenerator,
                                                                   IHasAnalyticsClient dataSourceClient,
                                                                   IVirtualTableIdConverter virtualTableIdConverter,
                                                                   IAnalyticsRequestColumnConverter analyticsColumnConverter,
                                                                   ISourceAnalyticsConverter sourceAnalyticsConverter,
                                                                   IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter,
                                                                   IEffectiveDataSourceSettingsProvider effectiveDataSourceSettingsProvider)
        {
            _metadataProvider = metadataProvider;
            _analyticsOverridesGenerator = analyticsOverridesGenerator;
            _dataSourceClient = dataSourceClient;
            _virtualTableIdConverter = virtualTableIdConverter;
            _analyticsColumnConverter = analyticsColumnConverter;
            _sourceAnalyticsConverter = sourceAnalyticsConverter;
            _dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
            _effectiveDataSourceSettingsProvider = effectiveDataSourceSettingsProvider;
        }

        /// <summary>
        /// A new instance is built on every get, with three null arguments and empty attribute,
        /// measure and hierarchy lists. Every early exit returns it, so callers always receive an
        /// object, just one with nothing to apply.
        /// </summary>
        private static AnalyticsOverrides DefaultOverrides
        {
            get
            {
                IReadOnlyList<AttributeAnalyticsOverrides> attributes = Array.Empty<AttributeAnalyticsOverrides>();
                IReadOnlyList<MeasureAnalyticsOverrides> measures = Array.Empty<MeasureAnalyticsOverrides>();
                IReadOnlyList<HierarchyAnalyticsOverrides> hierarchies = Array.Empty<HierarchyAnalyticsOverrides>();

                return new AnalyticsOverrides(null,
                                              null,
                                              null,
                                              attributes,
                                              measures,
                                              hierarchies);
            }
        }

        /// <summary>
        /// The checks run from cheapest to dearest: loader properties first, then a metadata
        /// lookup, and only then the remote analytics call.
        /// </summary>
        public async Task<AnalyticsOverrides> GetAnalyticsOverrides(IFromDataSourceTableLoader loader, CancellationToken cancellationToken)
        {
            VirtualTableId primarySourceTable = loader.PrimarySourceTable;
            if (primarySourceTable == null)
            {
                return DefaultOverrides;
            }

            ISourceSchema primarySourceTableSchema = loader.PrimarySourceTableSchema;
            if (primarySourceTableSchema == null)
            {
                return DefaultOverrides;
            }

            // The resolved data source serves three roles: its PackageId keys the metadata lookup,
            // it feeds the settings computation, and it is the connection target of the analytics
            // call.
            IConfiguredDataSource dataSource = loader.DataSource.Resolve();
            var dataSourceMetadata =
                await _metadataProvider.GetMetadataAsync(dataSource.PackageId,
                                                         cancellationToken)
                                       .ConfigureAwait(false);

            // Checking the capability before building the request means a data source without
            // analytics is never sent a request it cannot serve.
            if (!dataSourceMetadata.Capabilities.HasAnalytics)
            {
                return DefaultOverrides;
            }

            // Each schema column becomes one request column that keeps its name and key flag, in
            // schema order. For example, columns Id (key) and Name become (Id, true) and (Name,
            // false).
            List<AnalyticsRequestColumn> columns =
                primarySourceTableSchema.Columns
                                        .Select(c => new AnalyticsRequestColumn(c.Name,
                                                                                c.IsKey))
                                        .ToList();

            Pelvazo.DataSourceProcess.Api.Dto.TableId tableIdDto =
                _virtualTableIdConverter.ToSerializationModel(primarySourceTable);
            
            List<Pelvazo.DataSourceProcess.Api.Dto.AnalyticsRequestColumn> columnDtos =
                columns.Select(_analyticsColumnConverter.ToSerializationModel)
                       .ToList();

            // The settings come from the effective-settings provider, given the data source and
            // the loader's own setting overrides, and are then converted for transport.
            Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection dataSourceSettingsDto =
                _dataSourceSettingsCollectionConverter.ToSerializationModel(_effectiveDataSourceSettingsProvider.EffectiveSettings(dataSource,
                                                                                                                                   loader.DataSourceSettingsOverrides,
                                                                                                                                   cancellationToken));

            // The sixty-minute value is the proxy timeout handed to the client. The caller's
            // cancellation token is still passed, so the call can end sooner.
            Pelvazo.DataSourceProcess.Api.Dto.SourceAnalytics sourceAnalyticsProcess =
                await _dataSourceClient.GetSourceAnalytics(dataSource,
                                                           tableIdDto,
                                                           columnDtos,
                                                           dataSourceSettingsDto,
                                                           TimeSpan.FromMinutes(60),
                                                           cancellationToken)
                                       .ConfigureAwait(false);
            
            // The reply is converted from the transport model back into the domain analytics type
            // that the generator takes.
            ObmeDor.DataSource.Analytics.SourceAnalytics sourceAnalytics =
                _sourceAnalyticsConverter.FromSerializationModel(sourceAnalyticsProcess);

            AnalyticsOverrides overrides = _analyticsOverridesGenerator.Create(sourceAnalytics);
            return overrides;
        }
    }
}

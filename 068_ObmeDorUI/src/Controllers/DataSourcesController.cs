/*
 * Serves data-source information for the current model resource as JSON. It returns a sorted list
 * of data-source summaries, the tables of one data source, and the companies selected across
 * enabled data sources. Summaries are built concurrently and then ordered: the primary data source
 * first, then those without Blob children, then by name. Selected companies come from descendant
 * data-source resources that pass a license-aware enabled check. Each source's company setting is
 * read under a fixed key, or else under a key named in its package metadata.
 */
using Pelvazo.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Newtonsoft.Json;
using Pelvazo.Async;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.DataSource;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Resources;
using Pelvazo.Threading.Tasks;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType.ReadOnly)]
    [ResourceController]
    [TypeScriptService]
    public class DataSourcesController : Controller
    {
        private readonly IModelSubResourcePropertiesProvider _modelSubResourcePropertiesProvider;
        private readonly IDataSourceSummaryViewModelFactory _dataSourceSummaryViewModelFactory;
        private readonly DataSourceTablesProvider _tablesProvider;
        private readonly IModelResourceProvider _modelResourceProvider;
        private readonly IUserResourceService _userResourceService;
        private readonly ILatestDataSourceMetadataProvider _dataSourceMetadataProvider;
        private readonly IDataSourceLicenseUsageProvider _dataSourceLicenseUsageProvider;

        public DataSourcesController(
            IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider,
            IDataSourceSummaryViewModelFactory dataSourceSummaryViewModelFactory,
            DataSourceTablesProvider tablesProvider,
            IModelResourceProvider modelResourceProvider,
            IUserResourceService userResourceService,
            ILatestDataSourceMetadataProvider dataSourceMetadataProvider,
            IDataSourceLicenseUsageProvider dataSourceLicenseUsageProvider)
        {
            _modelSubResourcePropertiesProvider = modelSubResourcePropertiesProvider;
            _dataSourceSummaryViewModelFactory = dataSourceSummaryViewModelFactory;
            _tablesProvider = tablesProvider;
            _modelResourceProvider = modelResourceProvider;
            _userResourceService = userResourceService;
            _dataSourceMetadataProvider = dataSourceMetadataProvider;
            _dataSourceLicenseUsageProvider = dataSourceLicenseUsageProvider;
        }

        /// <summary>
        /// Every summary is built before sorting starts, so the sort keys below run over finished
        /// view models. The Blob check in IsNotConfigurable issues one child-resource search per
        /// summary during the sort.
        /// </summary>
        public async Task<JsonNetResult<IEnumerable<DataSourceSummaryViewModel>>> DataSources(CancellationToken cancellationToken)
        {
            ObmeDor.UI.Resources.IModelResource modelResource = _modelResourceProvider.FindModelResource();
            IEnumerable<DataSourceSummaryViewModel> dataSources = await DataSourceSummaries(modelResource, cancellationToken);

            // Null when the model has no primary data source. The first key below is then true for
            // every summary, and the order falls through to the later keys.
            var primaryDataSourceId = modelResource.PrimaryDataSource?.Id;

            return new JsonNetResult<IEnumerable<DataSourceSummaryViewModel>>(
                dataSources
                    .OrderBy(ds =>
                    {
                        var dsId = ds.ResourceId;
                        // False sorts before true, so only the primary data source gets false and
                        // comes first. Example: primary P with summaries A and B gives P=false,
                        // A=true, B=true.
                        return primaryDataSourceId == null || dsId != primaryDataSourceId;
                    })
                    .ThenBy(IsNotConfigurable)
                    .ThenBy(ds => ds.Name)
                    .ToList(),
                JsonSerializer.Create(OneOfConverterSettings.WithOneOfConverter(JsonSettings.Client)));
        }

        /// <summary>
        /// Starts one factory call per data-source properties entry, each with the same
        /// cancellation token, and awaits them together so the summaries are created concurrently.
        /// </summary>
        private async Task<IEnumerable<DataSourceSummaryViewModel>> DataSourceSummaries(
            ObmeDor.UI.Resources.IModelResource modelResource,
            CancellationToken cancellationToken) =>
            await _modelSubResourcePropertiesProvider.DataSources.Select(
                    properties => _dataSourceSummaryViewModelFactory.Create(modelResource, properties, cancellationToken))
                .WhenAll();

        /// <summary>
        /// True as soon as the data-source resource has at least one child whose type derives from
        /// Blob.
        /// </summary>
        private bool IsNotConfigurable(DataSourceSummaryViewModel ds)
        {
            var filter = new DerivedResourceTypesFilter(typeof(Blob));
            return _userResourceService
                .SearchChildResourceProperties(ds.ResourceId, filter)
                .Any();
        }

        public JsonNetResult<IEnumerable<CaptionedSourceTableReferenceViewModel>> TablesInDataSource(
            Guid dataSourceId) =>
            JsonNetResult.Create(_tablesProvider.TablesInDataSource(new DomainObjectId(dataSourceId)));

        public async Task<JsonNetResult<IEnumerable<CompanyViewModel>>> GetSelectedCompanies(CancellationToken cancellationToken)
        {
            // Filters the model's descendant data-source resources through the asynchronous
            // enabled check, then materializes the enabled ones before any company lookup starts.
            var enabledDataSources = await _userResourceService.SearchDescendantResourcesOfType<DataSourceResource>(_modelResourceProvider.FindModelResource().Id)
                .ToAsyncEnumerable().WhereAwaitWithCancellation(IsDataSourceEnabled)
                .ToListAsync(cancellationToken);

            // Reads company settings for all enabled sources concurrently and flattens them into
            // one sequence. A source without company settings contributes nothing.
            return JsonNetResult.Create((await enabledDataSources.Select(d => SelectedCompanies(d, cancellationToken)).WhenAll()).Flatten());
        }

        /// <summary>
        /// Package id and user-disabled flag are packed into usage properties and checked together
        /// with license usage.
        /// </summary>
        private ValueTask<bool> IsDataSourceEnabled(DataSourceResource dataSourceResource, CancellationToken cancellationToken) =>
            DataSourceEnabled.IsEnabled(
            new DataSourceUsageProperties((string)dataSourceResource.Data.PackageId, dataSourceResource.Data.UserDisabled),
            _dataSourceLicenseUsageProvider,
            cancellationToken);

        /// <summary>
        /// Tried first. When a data source has no setting under this key, the key is taken from its
        /// package metadata instead, and metadata is fetched only on that fallback path.
        /// </summary>
        private const string DefaultSelectedCompaniesSettingKey = "SelectedCompanies";

        private async Task<IEnumerable<CompanyViewModel>> SelectedCompanies(IDataSourceResource dataSource, CancellationToken cancellationToken)
        {
            IDataSourceSetting? companySetting = dataSource.Data.Settings.GetSetting(DefaultSelectedCompaniesSettingKey);
            if (companySetting == null)
            {
                Pelvazo.DataSource.Api.Metadata.Model.IDataSourceMetadataModel metadata = await _dataSourceMetadataProvider
                    .GetMetadataAsync(dataSource.Data.PackageId, cancellationToken);

                var settingkey = metadata.Capabilities.CompanyOptions?.SettingKey;
                // A package whose metadata declares no company options yields an empty list rather
                // than an error.
                if (settingkey == null)
                {
                    return Array.Empty<CompanyViewModel>();
                }

                // Unlike the first lookup, this result is not null-checked, so the key named by
                // the metadata is expected to exist.
                companySetting = dataSource.Data.Settings.GetSettingOrThrow(settingkey);
            }

            // Only optioned string-list settings produce companies: each option becomes a view
            // model holding the data source's name, the option caption and the option value. Any
            // other setting type gives an empty list.
            return (companySetting as IDataSourceOptionedStringListSetting)?.Value
                .Select(c => new CompanyViewModel(dataSource.Name.Value, c.Caption, c.Value))
                ?? Array.Empty<CompanyViewModel>();
        }
    }
}

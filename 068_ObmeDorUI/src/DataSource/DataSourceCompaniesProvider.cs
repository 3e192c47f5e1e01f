/*
 * Supplies company lists for a configured data source. Available companies come from the data
 * source's companies client. They are stored in the data source cache as a JSON string under a
 * fixed key and deserialized on every read, and InvalidateCompanyCache targets that same key.
 * Selected companies come from the data source's own settings instead, read through the setting
 * key named in the package metadata's company options.
 */
namespace ObmeDor.UI.DataSource
{
    using System.Threading.Tasks;

    using Newtonsoft.Json;

    using Pelvazo.DataSource.Api.Common.Dto;
    using ObmeDor.Core.Source;
    using ObmeDor.ModelUpdating;
    using ObmeDor.UI.DataSourceMetadata;

    public class DataSourceCompaniesProvider : IDataSourceCompaniesProvider
    {
        /// <summary>
        /// Used by both GetAvailableCompanies and InvalidateCompanyCache, so invalidation always
        /// targets the entry that the read path stores.
        /// </summary>
        private const string CacheKey = "AvailableCompanies";
        private readonly IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter;
        private readonly IHasDataSourceCompaniesClient hasCompaniesClient;
        private readonly IDataSourceCache dataSourceCache;
        private readonly ICacheInvalidator cacheInvalidator;
        private readonly ILatestDataSourceMetadataProvider dataSourceMetadataProvider;

        public DataSourceCompaniesProvider(IDataSourceSettingsCollectionConverter dataSourceSettingsCollectionConverter,
                                           IHasDataSourceCompaniesClient hasCompaniesClient,
                                           IDataSourceCache dataSourceCache,
                                           ICacheInvalidator cacheInvalidator,
                                           ILatestDataSourceMetadataProvider dataSourceMetadataProvider)
        {
            this.dataSourceSettingsCollectionConverter = dataSourceSettingsCollectionConverter;
            this.hasCompaniesClient = hasCompaniesClient;
            this.dataSourceCache = dataSourceCache;
            this.cacheInvalidator = cacheInvalidator;
            this.dataSourceMetadataProvider = dataSourceMetadataProvider;
        }

        public async Task<IEnumerable<Company>> GetAvailableCompanies(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            // The cache holds strings, so the list round-trips through JSON: the factory
            // serializes it, and every call, hit or miss, deserializes a fresh list. A cached JSON
            // text of null deserializes to null and raises FailedToDeserializeCompaniesException.
            return JsonConvert.DeserializeObject<IReadOnlyList<Company>?>(await dataSourceCache.GetOrAdd(
                    dataSource,
                    CacheKey,
                    async () =>
                    {
                        // Runs only when GetOrAdd has no entry. Settings become their
                        // serialization DTO before the client call, which also gets a five-minute
                        // TimeSpan and the caller's token.
                        var settingsDto = dataSourceSettingsCollectionConverter.ToSerializationModel(dataSource.Settings);
                        var companies = await hasCompaniesClient.GetCompanies(
                                dataSource,
                                settingsDto,
                                TimeSpan.FromMinutes(5),
                                cancellationToken)
                            .ConfigureAwait(false);

                        return JsonConvert.SerializeObject(companies.ToList());
                    },
                    new Version("1.0"))
                .ConfigureAwait(false)) ?? throw new FailedToDeserializeCompaniesException();
        }

        public void InvalidateCompanyCache(IConfiguredDataSource dataSource)
        {
            cacheInvalidator.InvalidateGlobalKey(dataSource, CacheKey);
        }

        public async Task<IEnumerable<Company>> GetSelectedCompanies(IConfiguredDataSource dataSource,
                                                                     CancellationToken cancellationToken)
        {
            var selectedCompaniesSetting = await SelectedCompaniesSettingKey(dataSource, cancellationToken);
            // Without company options in the metadata there is no setting to read, so the result
            // is empty rather than an error.
            if (selectedCompaniesSetting is null)
            {
                return Enumerable.Empty<Company>();
            }

            // GetSettingOrThrow fails when the setting is absent, and the cast throws
            // InvalidCastException if the setting is not an optioned string list. Each option's
            // Value and Caption become a Company, and since Select is lazy, mapping happens on
            // enumeration.
            return ((IDataSourceOptionedStringListSetting)dataSource.Settings
                .GetSettingOrThrow(selectedCompaniesSetting))
                .Value
                .Select(c => new Company { Value = c.Value, Caption = c.Caption });
        }

        private async Task<string?> SelectedCompaniesSettingKey(IConfiguredDataSource dataSource,
                                                                CancellationToken cancellationToken)
        {
            var metadata =
                await dataSourceMetadataProvider.GetMetadataAsync(dataSource.PackageId, cancellationToken);

            // Metadata is looked up by package id, and a null CompanyOptions yields null.
            return metadata.Capabilities.CompanyOptions?.SettingKey;
        }
    }

    public class FailedToDeserializeCompaniesException : Exception
    {
        public FailedToDeserializeCompaniesException()
        {
        }
    }
}

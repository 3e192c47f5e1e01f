/*
 * Turns a stored data source resource into a live configured data source. The class is registered
 * as one shared instance under IDataSourceHydrater, so the nine services it receives are held for
 * its lifetime and handed unchanged to every ConfiguredDataSource it builds. Each Hydrate call
 * constructs a new object from the given resource and additional-sources provider. Nothing is
 * cached, so two calls on the same resource give two distinct instances.
 */
namespace ObmeDor.UI.Resources.DomainReferences
{
    using Autofac.AttributeExtensions;
    using ObmeDor.Core.DataSources;
    using ObmeDor.Serialization.Converters.DataSources;
    using ObmeDor.UI.DataSource;
    using ObmeDor.UI.DataSourceMetadata;

    /// <summary>
    /// One shared instance is registered, exposed under IDataSourceHydrater, which is how the
    /// reference types and factories below receive it.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDataSourceHydrater) })]
    public class DataSourceHydrater : IDataSourceHydrater
    {
        private readonly ILatestDataSourceMetadataProvider metadataProvider;
        private readonly IDataSourceSettingsSystemParameterProvider systemParameterProvider;
        private readonly IDataSourceSettingComparer dataSourceSettingsComparer;
        // This dependency is a concrete comparer type rather than an interface, so the container
        // must be able to build DataSourceOAuthSettingsCollectionComparer itself.
        private readonly DataSourceOAuthSettingsCollectionComparer dataSourceSettingsCollectionComparer;
        private readonly IDataSourceSupportsDataGatewaysJudge supportsDataGatewaysJudge;
        private readonly GarmeFen.Core.OAuthTokens.ICachingOAuthTokensRepository oAuthTokensRepository;
        private readonly IDataSourceSettingCollectionSerializationConverter dataSourceSettingCollectionSerializationConverter;
        private readonly IDataSourceModelSchemaProvider dataSourceModelSchemaProvider;
        private readonly IDataSourceLicenseUsageProvider dataSourceLicenseUsageProvider;

        public DataSourceHydrater(
            ILatestDataSourceMetadataProvider metadataProvider,
            IDataSourceSettingsSystemParameterProvider systemParameterProvider,
            IDataSourceSettingComparer dataSourceSettingsComparer,
            DataSourceOAuthSettingsCollectionComparer dataSourceSettingsCollectionComparer,
            IDataSourceSupportsDataGatewaysJudge supportsDataGatewaysJudge,
            IDataSourceLicenseUsageProvider dataSourceLicenseUsageProvider,
            GarmeFen.Core.OAuthTokens.ICachingOAuthTokensRepository oAuthTokensRepository,
            IDataSourceSettingCollectionSerializationConverter dataSourceSettingCollectionSerializationConverter,
            IDataSourceModelSchemaProvider dataSourceModelSchemaProvider)
        {
            this.metadataProvider = metadataProvider;
            this.systemParameterProvider = systemParameterProvider;
            this.dataSourceSettingsComparer = dataSourceSettingsComparer;
            this.dataSourceSettingsCollectionComparer = dataSourceSettingsCollectionComparer;
            this.supportsDataGatewaysJudge = supportsDataGatewaysJudge;
            this.oAuthTokensRepository = oAuthTokensRepository;
            this.dataSourceSettingCollectionSerializationConverter = dataSourceSettingCollectionSerializationConverter;
            this.dataSourceModelSchemaProvider = dataSourceModelSchemaProvider;
            this.dataSourceLicenseUsageProvider = dataSourceLicenseUsageProvider;
        }

        public Core.Source.IConfiguredDataSource Hydrate(IDataSourceResource resource, IAdditionalDataSourcesProvider additionalDataSourcesProvider)
        {
            // The resource and provider come first, then the shared services, with this hydrater
            // passed between the gateway judge and the license usage provider. The argument order
            // must match the ConfiguredDataSource constructor exactly, since several parameters
            // are plain service interfaces placed by position.
            return new ConfiguredDataSource(
                resource,
                additionalDataSourcesProvider,
                metadataProvider,
                systemParameterProvider,
                dataSourceSettingsComparer,
                dataSourceSettingsCollectionComparer,
                supportsDataGatewaysJudge,
                this,
                dataSourceLicenseUsageProvider,
                oAuthTokensRepository,
                dataSourceSettingCollectionSerializationConverter,
                dataSourceModelSchemaProvider);
        }
    }
}

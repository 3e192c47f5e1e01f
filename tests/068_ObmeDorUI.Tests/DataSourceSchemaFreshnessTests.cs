/*
 * Checks when a data source hydrated from its resource by DataSourceHydrater counts its source
 * schema as fresh. The resource holds two string settings. Mocked metadata of the same settings
 * version marks Server as affecting tables and Label as not. Every other hydrater dependency is a
 * default mock or a real comparer.
 */
using System;
using System.Threading;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Resources;
using Moq;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.DataSource.Api.Metadata.Model;
using Xunit;

namespace ObmeDor.UI.Tests;

public class DataSourceSchemaFreshnessTests
{
    // The data source the modeller works on is its resource hydrated by DataSourceHydrater: after a schema refresh its source
    // schema is fresh; a changed setting the connector marks as affecting tables makes it stale, any other setting doesn't.
    [Fact]
    public void A_hydrated_data_sources_schema_goes_stale_when_a_setting_that_affects_tables_changes()
    {
        // The static type-info manager is replaced for the whole process, giving a
        // NullResourceTypeInfo for every type.
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        // Two settings at version 1.0, matching the version of the metadata below, which lets the
        // hydrater pair each stored setting with its definition.
        var state = new DataSourceState(new DataSourcePackageId("Sql"),
            new DataSourceSettingCollection(new IDataSourceSetting[] { new DataSourceStringSetting("Server", "localhost"), new DataSourceStringSetting("Label", "ERP") }, new Version(1, 0)),
            ProcessorArchitecture.X64, new PreviewSettings(100), new ProcessSettings(5), new ProfileSettings(true, true),
            IncrementalLoadTimestampColumnSettings.From(null), new AutoSourceLoadDefaults(null, null),
            new BclTimeZoneId("UTC"), PipelineRetrySettingsConstants.CloudDatasource);
        var resource = new DataSourceResource(new LocalizableString("ERP"), state);
        var metadata = Mock.Of<IDataSourceMetadataModel>(m =>
            m.SettingMetadataDefinitions.Version == new Version(1, 0) &&
            m.SettingMetadataDefinitions.AllSettingsMetadata == new[]
            {
                Mock.Of<IDataSourceSettingMetadata>(s => s.Key == "Server" && s.AffectsTables),
                Mock.Of<IDataSourceSettingMetadata>(s => s.Key == "Label" && !s.AffectsTables)
            });
        var comparer = new DataSourceSettingsCollectionComparer();
        // The metadata provider returns the mocked metadata for any package id, so the Sql package
        // gets the Server and Label definitions.
        var hydrater = new DataSourceHydrater(
            Mock.Of<ILatestDataSourceMetadataProvider>(p => p.GetMetadata(It.IsAny<DataSourcePackageId>(), It.IsAny<CancellationToken>()) == metadata),
            Mock.Of<IDataSourceSettingsSystemParameterProvider>(), new DataSourceSettingComparer(comparer),
            new DataSourceOAuthSettingsCollectionComparer(comparer), Mock.Of<IDataSourceSupportsDataGatewaysJudge>(),
            Mock.Of<IDataSourceLicenseUsageProvider>(), Mock.Of<ICachingOAuthTokensRepository>(),
            Mock.Of<IDataSourceSettingCollectionSerializationConverter>(), Mock.Of<IDataSourceModelSchemaProvider>());
        var dataSource = hydrater.Hydrate(resource, Mock.Of<IAdditionalDataSourcesProvider>());

        // Freshly hydrated, the data source has had no source tables loaded, so its schema is not
        // yet fresh.
        Assert.False(dataSource.IsSourceSchemaFresh);
        dataSource.UpdateSourceTables(Mock.Of<ObmeDor.Core.ISourceTables>());
        Assert.True(dataSource.IsSourceSchemaFresh);
        // Label does not affect tables, so changing it from ERP to Finance keeps the schema fresh.
        dataSource.UpdateSetting(new DataSourceStringSetting("Label", "Finance"));
        Assert.True(dataSource.IsSourceSchemaFresh);
        // Server affects tables, so moving it to erp-db makes the schema stale again.
        dataSource.UpdateSetting(new DataSourceStringSetting("Server", "erp-db"));
        Assert.False(dataSource.IsSourceSchemaFresh);
    }
}

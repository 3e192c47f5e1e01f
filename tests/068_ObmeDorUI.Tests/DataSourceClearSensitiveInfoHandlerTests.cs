/*
 * Checks that DataSourceClearSensitiveInfoHandler lets a package-not-found failure through. The
 * data source holds a password setting, and its metadata cannot be found. The exception from the
 * metadata provider comes out of HandleCleanSensitiveInfo with its type unchanged.
 */
using System;
using System.Threading;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Moq;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;
using Xunit;

namespace ObmeDor.UI.Tests;

public class DataSourceClearSensitiveInfoHandlerTests
{
    // Clearing a data source whose package is not installed cannot tell its sensitive settings apart, so the caller (an export
    // or a copy) is told instead of going on with the secrets still stored.
    [Fact]
    public void Clearing_a_data_source_whose_package_is_not_installed_fails()
    {
        // Building a resource reads type info from the static ResourceTypeInfoManager, so a
        // manager that returns NullResourceTypeInfo for every type is installed first; this is
        // process-wide state.
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        var packageId = new DataSourcePackageId("Sql");
        // The state has one string setting, Password, at settings version 1.0; the other values
        // play no part in the assertion.
        var state = new DataSourceState(packageId,
            new DataSourceSettingCollection(new IDataSourceSetting[] { new DataSourceStringSetting("Password", "secret") }, new Version(1, 0)),
            ProcessorArchitecture.X64, new PreviewSettings(100), new ProcessSettings(5), new ProfileSettings(true, true),
            IncrementalLoadTimestampColumnSettings.From(null), new AutoSourceLoadDefaults(null, null),
            new BclTimeZoneId("UTC"), PipelineRetrySettingsConstants.CloudDatasource);
        var provider = new Mock<ILatestDataSourceMetadataProvider>();
        // Every metadata lookup fails asynchronously with the package-not-found exception for this
        // package id.
        provider.Setup(p => p.GetMetadataAsync(It.IsAny<DataSourcePackageId>(), It.IsAny<CancellationToken>())).ThrowsAsync(new DataSourcePackageNotFoundException(packageId));
        var handler = new DataSourceClearSensitiveInfoHandler(provider.Object);

        // Assert.Throws is synchronous, so the exception must come out of the handler call itself.
        Assert.Throws<DataSourcePackageNotFoundException>(() => handler.HandleCleanSensitiveInfo(new DataSourceResource(new LocalizableString("ERP"), state)));
    }
}

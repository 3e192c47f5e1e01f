/*
 * Tests the licensed data source count with a feature switch forced on for the test's lifetime. A
 * mocked local metadata provider finds metadata for one package and none for another. The count is
 * then taken over three data source resources.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Moq;
using ObmeDor.Core;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.FeatureSwitching;
using Pelvazo.Serialization;
using Serilog.Core;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class LicensedDataSourceCountProviderTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance per test, so the override is set in the constructor and
        /// cleared in Dispose around each test.
        /// </summary>
        public LicensedDataSourceCountProviderTests() =>
            FeatureSwitchOverrides.SetOverrideProvider(Mock.Of<IFeatureSwitchOverrideProvider>(p =>
                p.GetOverride(ModellerSwitch.SimplerDataSourceLicensing.Key) == true));

        /// <summary>
        /// Clears the process-wide override so it does not leak into other tests.
        /// </summary>
        public void Dispose() => FeatureSwitchOverrides.SetOverrideProvider(null);

        // The licence count behind the data-source licence check: a data source whose connector is installed counts
        // whatever its level, one whose connector's metadata can't be found doesn't.
        [Fact]
        public void Data_sources_of_installed_connectors_count_towards_the_licence()
        {
            var free = new DataSourcePackageId("Pelvazo.DataSource.Free");
            var missing = new DataSourcePackageId("Pelvazo.DataSource.Missing");
            var metadata = Mock.Of<IDataSourceMetadataModel>(d => d.LicenseLevel == LicenseLevel.Free);
            // Each package id is answered by its own setup: the free package with a package name
            // and Free-level metadata, the missing one with no value.
            var local = Mock.Of<ILocalDataSourceMetadataProvider>(p =>
                p.GetPackageWithMetadata(free, It.IsAny<CancellationToken>()) == Task.FromResult(Maybe.From(
                    new DataSourcePackageNameWithMetadata(new DataSourcePackageName(free, new global::NuGet.SemanticVersion(1, 0, 0, 0)), metadata))) &&
                p.GetPackageWithMetadata(missing, It.IsAny<CancellationToken>()) == Task.FromResult(Maybe.None<DataSourcePackageNameWithMetadata>()));
            // Each resource carries only its package id in the extended properties.
            ResourceProperties DataSource(DataSourcePackageId id) => new ResourceProperties
            {
                ExtendedProperties = new SerializableUnknownType<object>(new DataSourceResourceProperties { PackageId = id.Value })
            };

            var count = new LicensedDataSourceCountProvider(Mock.Of<IActiveModelsProvider>(), local, Logger.None)
                .GetLicensedDataSourceCount(new[] { DataSource(free), DataSource(missing), DataSource(free) });

            // The count is two, one per resource on the installed package, since the same package
            // is counted once per resource. The resource whose metadata is missing adds nothing.
            Assert.Equal(2, count);
        }
    }
}

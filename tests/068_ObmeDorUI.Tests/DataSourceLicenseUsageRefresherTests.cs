/*
 * Runs the daily data source license usage task end to end on an Autofac container. The container
 * is built from the attributed classes of the refresher's assembly, with organizations, resources,
 * metadata, licensing and the clock replaced by mocks. Usage rows are kept in the nested Store.
 * The constructor turns two feature switches on for each test, and Dispose removes them again,
 * because the override provider is static and would otherwise stay set for other tests. The test
 * runs the task twice on one refresher, moving the clock forward a day between runs. It then reads
 * the result back through the usage provider resolved from the same container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.AttributeExtensions;
using Autofac.Core;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Licensing.LicenseProvider;
using Moq;
using ObmeDor.Core;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.FeatureSwitching;
using Pelvazo.Serialization;
using Pelvazo.Threading;
using Pelvazo.Time;
using Serilog.Core;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class DataSourceLicenseUsageRefresherTests : IDisposable
    {
        public DataSourceLicenseUsageRefresherTests() =>
            FeatureSwitchOverrides.SetOverrideProvider(Mock.Of<IFeatureSwitchOverrideProvider>(p =>
                p.GetOverride(ModellerCoreSwitch.UnlicensedDataSourceDisablingWithTrialPeriod.Key) == true &&
                p.GetOverride(ModellerSwitch.SimplerDataSourceLicensing.Key) == true));

        public void Dispose() => FeatureSwitchOverrides.SetOverrideProvider(null);

        // The daily repeated task: an enabled data source of an unlicensed (advanced-edition) package gets a stored usage
        // row on the first day; the next day's run counts one unlicensed day, and the 60-day trial has 59 days left.
        [Fact]
        public async Task Each_days_run_counts_an_unlicensed_day_and_the_trial_days_left_fall()
        {
            var packageId = new DataSourcePackageId("Pelvazo.DataSource.Advanced");
            var now = new DateTime(2026, 3, 1, 10, 0, 0, DateTimeKind.Utc);
            var organization = new Organization { Id = Guid.NewGuid() };
            var properties = new ResourceProperties
            {
                ExtendedProperties = new SerializableUnknownType<object>(new DataSourceResourceProperties { PackageId = packageId.Value, UserDisabled = false })
            };
            // The same Store instance is registered with the container below, so the assertions
            // read exactly the rows the refresher saved.
            var store = new Store();

            var builder = new ContainerBuilder();
            builder.RegisterAttributedClasses(typeof(DataSourceLicenseUsageRefresher).Assembly);
            // One organization whose resource search returns the properties of a single data
            // source; the package is enabled (UserDisabled false), so it is the one the task
            // counts.
            builder.RegisterInstance(Mock.Of<IOrganizations>(o => o.AllOrganizations == new[] { organization }));
            builder.RegisterInstance(Mock.Of<IInsecureResourceService>(s => s.SearchAllResourceProperties(organization.TypedId, It.IsAny<ISearchFilter[]>()) == new[] { properties }));
            // The package's metadata asks for the advanced license level, while
            // ILicensedFeaturesProvider and ILicenseStore are loose mocks with no setups, so every
            // member of them returns its default value.
            var metadata = Mock.Of<IDataSourceMetadataModel>(d => d.LicenseLevel == LicenseLevel.Advanced);
            builder.RegisterInstance(Mock.Of<ILatestDataSourceMetadataProvider>(m =>
                m.GetMetadataAsync(packageId, It.IsAny<CancellationToken>()) == Task.FromResult(metadata) &&
                m.GetPackagesWithMetadataAsync(It.IsAny<CancellationToken>()) == Task.FromResult<IEnumerable<DataSourcePackageNameWithMetadata>>(new[]
                {
                    new DataSourcePackageNameWithMetadata(new DataSourcePackageName(packageId, new global::NuGet.SemanticVersion(1, 0, 0, 0)), metadata)
                })));
            builder.RegisterInstance(Mock.Of<ILicensedFeaturesProvider>());
            builder.RegisterInstance(Mock.Of<ILicenseStore>());
            builder.RegisterInstance(new UnlicensedDataSourceTrialPeriodDays(Mock.Of<ISystemSettingsStore>()));
            builder.RegisterInstance(Mock.Of<IClock>(c => c.UtcNow == now)).As<IClock>();
            builder.RegisterInstance(Logger.None).As<Serilog.ILogger>();
            builder.RegisterInstance(store).As<IDataSourceLicenseUsagePersistence>();
            var container = builder.Build();
            // More than one component can be registered as IRepeatedTask, so the refresher's
            // registration is picked out by its concrete type and resolved directly instead of
            // through Resolve<IRepeatedTask>().
            var registration = container.ComponentRegistry.RegistrationsFor(new TypedService(typeof(IRepeatedTask)))
                                        .Single(r => r.Activator.LimitType == typeof(DataSourceLicenseUsageRefresher));
            var refresher = (IRepeatedTask)container.ResolveComponent(registration, Enumerable.Empty<Parameter>());

            // First day: LoadUsage finds no row for the package yet, and the run stores one with
            // zero unlicensed days.
            await refresher.Run(CancellationToken.None);
            Assert.Equal(0, store.Rows[packageId].UnlicensedDays);

            now = now.AddDays(1);
            // The clock was registered as an instance, so the resolved IClock is the same mock the
            // refresher holds; changing its setup moves time for the next run without rebuilding
            // the container.
            Mock.Get(container.Resolve<IClock>()).Setup(c => c.UtcNow).Returns(now);
            await refresher.Run(CancellationToken.None);

            Assert.Equal(1, store.Rows[packageId].UnlicensedDays);
            Assert.Equal(now.Date, store.Rows[packageId].LastUnlicensedDate);
            var usage = await container.Resolve<IDataSourceLicenseUsageProvider>().GetLicenseUsage(packageId, CancellationToken.None);
            Assert.Equal(new DataSourceLicenseUsage(false, 59), usage);
        }

        // The portal database isn't here (no SQL Server): the usage rows are kept in memory in its place.
        class Store : IDataSourceLicenseUsagePersistence
        {
            public readonly Dictionary<DataSourcePackageId, DataSourceLicenseStatistics> Rows = new();

            /// <summary>
            /// Gives null for a package with no row, which is how a package that has never been
            /// counted looks to the refresher.
            /// </summary>
            public DataSourceLicenseStatistics LoadUsage(DataSourcePackageId dataSourcePackageId) =>
                Rows.TryGetValue(dataSourcePackageId, out var row) ? row : null;

            /// <summary>
            /// Overwrites any earlier row, so Rows holds only the latest saved statistics for each
            /// package.
            /// </summary>
            public void SaveUsage(DataSourcePackageId packageId, DataSourceLicenseStatistics usage) => Rows[packageId] = usage;
        }
    }
}

/*
 * Checks that AllResourcesUpgrader.Upgrade saves a schema snapshot only when the schema versions
 * report a type to upgrade. Upgrader builds the upgrader with loose mocks for every dependency
 * except the versions and the persistence manager, so the test controls only those two.
 */
using System;
using GarmeFen.Core;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Moq;
using Serilog.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class AllResourcesUpgraderTests
    {
        private static AllResourcesUpgrader Upgrader(IResourceSchemaVersions versions, IPersistenceManager persistence) =>
            new(persistence, Mock.Of<IResourceUpgrader>(), versions, Mock.Of<IUpgradeReportBuilder>(), Mock.Of<IApplicationUpgradeProgressTracker>(),
                Mock.Of<IResourceUpgradeCountTrackerFactory>(), Mock.Of<ISpecialFolderProvider>(), Logger.None, Mock.Of<IResourceUpgradeOrderGenerator>(),
                new CanQueryCacheForUpgrade(), Mock.Of<IBrandingParameters>(), Mock.Of<IResourceRepository>(), null);

        [Fact]
        public void SchemaSnapshotIsSavedOnlyWhenSomeTypeNeededAnUpgrade()
        {
            var persistence = new Mock<IPersistenceManager>();
            persistence.Setup(p => p.AllOrganizations).Returns(Array.Empty<Organization>());
            var versions = new Mock<IResourceSchemaVersions>();
            versions.Setup(v => v.ResourceTypesToUpgrade).Returns(Array.Empty<ResourceTypeToUpgrade>());

            // With no types to upgrade, Upgrade returns no report ids, writes no snapshot and
            // never reads the organizations.
            Assert.Empty(Upgrader(versions.Object, persistence.Object).Upgrade());
            versions.Verify(v => v.SaveSnapshot(), Times.Never);
            persistence.Verify(p => p.AllOrganizations, Times.Never);

            // The same mocks are used again, so the Times.Once below also counts the first run,
            // where no snapshot was saved.
            versions.Setup(v => v.ResourceTypesToUpgrade).Returns(new[] { new ResourceTypeToUpgrade("Dashboard", new Version(2, 0)) });
            Assert.Empty(Upgrader(versions.Object, persistence.Object).Upgrade());
            versions.Verify(v => v.SaveSnapshot(), Times.Once);
        }
    }
}

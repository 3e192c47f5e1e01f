/*
 * Asks ConflictResolutionController to roll a folder and its sub-resources back to a saved time,
 * where the user may manage the folder but not the report inside it. It checks that a
 * SecurityException is thrown and that the repository never saves or deletes anything, the folder
 * included. History mocks return the folder and report as they were at the saved time. The secure
 * resource service returns current versions saved a day later.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.History;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using GarmeFen.Portal.Controllers;
using Moq;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // A Folder is made with the static resource type lookup set.
    [Collection("PortalStatics")]
    public class ConflictResolutionControllerTests
    {
        [Fact]
        public async Task ARollbackRefusedForASubResourceLeavesTheFolderItselfUnchanged()
        {
            var user = new User("Ann", "Ann", "ann", "ann", null);
            // Current versions are saved one day after this time, so they differ from the
            // historical ones.
            var savedTime = new DateTime(2026, 12, 1, 9, 0, 0);
            var types = ResourceTypeInfoManager.Instance;
            // The static lookup is given an empty type map only while the folders are built. The
            // finally block restores it even if a constructor throws.
            ResourceTypeInfoManager.Instance = new ResourceTypeInfoManager(Mock.Of<IResourceTypeProvider>(p => p.ResourceTypes == new Dictionary<Type, ResourceTypeInfo>()));
            Folder historicalFolder, parentFolder;
            try
            {
                historicalFolder = new Folder("Sales");
                parentFolder = new Folder("Finance");
            }
            finally
            {
                ResourceTypeInfoManager.Instance = types;
            }
            historicalFolder.Properties.LastSaved = savedTime;
            var historicalReport = new ResourceProperties { Id = Guid.NewGuid(), ResourceType = "Report", LastSaved = savedTime };
            // The current folder shares the historical folder's id but was saved one day later.
            var currentFolder = new ResourceProperties { Id = historicalFolder.Id, ResourceType = "Folder", LastSaved = savedTime.AddDays(1) };
            var currentReport = new ResourceProperties { Id = historicalReport.Id, ResourceType = "Report", LastSaved = savedTime.AddDays(1) };

            var security = new Mock<ISecurityService>();
            // Opening is allowed for every resource, so only the manage check on the report can
            // refuse.
            security.Setup(s => s.CanOpen(It.IsAny<ResourceProperties>(), It.IsAny<SecurityPrincipal>())).Returns(true);
            // Ann may manage the folder but not the report in it.
            security.Setup(s => s.EnsureCanManageResource(It.Is<ResourceProperties>(p => p.Id == historicalReport.Id), It.IsAny<SecurityPrincipal>()))
                .Throws(new SecurityException("User cannot manage resource", "Report"));
            var history = new Mock<IResourceHistoryPersistence>();
            // The folder is returned for any requested time, so how the saved time is converted
            // does not matter.
            history.Setup(h => h.GetResourceAt(historicalFolder.Id, It.IsAny<DateTimeOffset>())).Returns(historicalFolder);
            // At the saved time the folder's descendants are the folder itself and the report.
            history.Setup(h => h.GetResourceAndDescendantPropertiesAt(historicalFolder.Id, It.IsAny<DateTimeOffset>()))
                .Returns(new[] { historicalFolder.Properties, historicalReport });
            var resources = new Mock<ISecureResourceService>();
            resources.Setup(r => r.GetResourceProperties(historicalFolder.Id, user)).Returns(currentFolder);
            resources.Setup(r => r.GetResourceForRead(parentFolder.Id, user)).Returns(parentFolder);
            // The current search finds the same report by id, saved a day later.
            resources.Setup(r => r.SearchDescendantResourceProperties(historicalFolder.Id, user, It.IsAny<ISearchFilter[]>())).Returns(new[] { currentReport });
            var repository = new Mock<IResourceRepository>();
            // IsLicensed returns true only for "Feature.ResourceHistory"; other features get Moq's
            // default of false.
            var controller = new ConflictResolutionController(
                new ResourceHistoryRepository(history.Object, security.Object), resources.Object, repository.Object,
                Mock.Of<IResourceTypeInfoManager>(), Mock.Of<IAsyncResourceSummaryBuilder>(), Mock.Of<ISummaryDiffer>(),
                Mock.Of<IResourceIconProvider>(), Mock.Of<IUserProvider>(u => u.User == user), Mock.Of<IResourceIconProvider>(),
                security.Object, Mock.Of<IUserDirectory>(), Mock.Of<ILicensedFeaturesProvider>(l => l.IsLicensed("Feature.ResourceHistory")),
                Mock.Of<INonRestoredResourceDataCopier>());

            // IncludeSubResources brings the report into the rollback, and Parent names the folder
            // the read mock returns.
            await Assert.ThrowsAsync<SecurityException>(() => controller.RollBackTo(new RollBackRequest
            {
                ResourceId = historicalFolder.Id, SavedTime = savedTime, IncludeSubResources = true, Parent = parentFolder.Id,
            }));

            // Neither save nor delete was ever called, so the refusal on the report left the
            // folder itself untouched.
            repository.Verify(r => r.SaveOrCreate(It.IsAny<Resource>(), It.IsAny<ResourceRevision>()), Times.Never());
            repository.Verify(r => r.Delete(It.IsAny<ResourceProperties>()), Times.Never());
        }
    }
}

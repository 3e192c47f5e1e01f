/*
 * Checks how configuring an imported solution treats the models found under its folder: each one
 * goes through the default-owner populator, and only models for which AddPartners reports a change
 * are saved through the system repository.
 */
using System;
using System.Threading.Tasks;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Moq;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Resources;
using Serilog;
using Xunit;

namespace ObmeDor.UI.Tests;

public class SolutionImportResourceInitializerTests
{
    // A newly imported solution's models get their default owners; only a model that gained an owner is saved.
    [Fact]
    public async Task Imported_models_get_the_default_owners_and_only_changed_ones_are_saved()
    {
        // Resources built here read their type info through the static ResourceTypeInfoManager.
        // Returning NullResourceTypeInfo for every type lets ModelResource be created without real
        // registrations, and the static stays set after the test.
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        var folder = new Folder("Solution");
        var withPartners = new ModelResource();
        var unchanged = new ModelResource();
        var resources = new Mock<IInsecureResourceService>();
        // Both models come back from the folder search whatever filters are passed, so the test
        // does not pin which filters the initializer uses.
        resources.Setup(r => r.SearchDescendantResources(folder.Id, It.IsAny<ISearchFilter[]>())).Returns(new Resource[] { withPartners, unchanged });
        var owners = new Mock<IDefaultModelOwnerPopulator>();
        // Only withPartners reports a change. The unset call for unchanged returns Moq's default
        // false, so that model must not be saved.
        owners.Setup(o => o.AddPartners(withPartners)).Returns(true);
        var repository = new Mock<ISystemResourceRepository>();

        await new SolutionImportResourceInitializer(resources.Object, owners.Object, repository.Object, new LoggerConfiguration().CreateLogger())
            .ConfigureImportedResources(folder, new OrganizationId(Guid.NewGuid()));

        owners.Verify(o => o.AddPartners(unchanged));
        repository.Verify(r => r.SystemSave(withPartners, It.IsAny<ResourceRevision>()), Times.Once);
        repository.Verify(r => r.SystemSave(unchanged, It.IsAny<ResourceRevision>()), Times.Never);
    }
}

/*
 * Checks that the calculation folder deployer asks the folder initializer for a folder under the
 * model resource's parent, named from the display name: "Sales" gives "Sales Calculations". When
 * the search of the parent's children finds nothing, the folder creator makes it. When the search
 * finds it, the same folder is returned and the creator is not called again.
 */
using System;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Xunit;

public class CalculationFolderDeployerTests
{
    // The pipeline's calculation folder is created beside the model through the folder initializer,
    // and a folder already there is reused rather than created twice.
    [Fact]
    public void The_calculations_folder_is_created_under_the_models_parent_once()
    {
        // The type-info manager is a static, process-wide instance and is set before any Folder is
        // built, because Resource construction reads type info from it.
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        var modelsFolder = new Folder("Models") { Id = Guid.NewGuid() };
        var models = Mock.Of<IModelResourceProvider>(p => p.FindModelResource() == Mock.Of<IModelResource>(m => m.Parent == modelsFolder));
        var resources = new Mock<IUserResourceService>();
        // An empty child search stands for the case where the folder does not exist yet, which
        // sends the initializer to the creator.
        resources.Setup(s => s.SearchChildResources(modelsFolder.Id, It.IsAny<ISearchFilter[]>())).Returns(new Resource[0]);
        var created = new Folder("Sales Calculations") { Id = Guid.NewGuid() };
        var creator = new Mock<IFolderCreator>();
        creator.Setup(c => c.Create("Sales Calculations", modelsFolder)).Returns(created);
        var deployer = new CalculationFolderDeployer(models, new FolderInitializer(resources.Object, creator.Object), resources.Object);

        Assert.Same(created, deployer.CreateFolder(new DisplayName("Sales")));

        // The search now returns the created folder, as it would once the folder exists, so the
        // second call should find it instead of creating it.
        resources.Setup(s => s.SearchChildResources(modelsFolder.Id, It.IsAny<ISearchFilter[]>())).Returns(new Resource[] { created });
        Assert.Same(created, deployer.CreateFolder(new DisplayName("Sales")));
        // Times.Once counts calls across both CreateFolder calls, so it proves the second call
        // reused the folder.
        creator.Verify(c => c.Create(It.IsAny<string>(), It.IsAny<Resource>()), Times.Once);
    }
}

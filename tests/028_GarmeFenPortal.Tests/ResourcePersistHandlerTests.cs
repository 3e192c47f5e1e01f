using System;
using System.IO;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using Moq;
using ObmeDor.UI.Resources;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class ResourcePersistHandlerTests
    {
        // A calculated member saved in a folder under a resource that provides a cube connection (a model): the
        // persist handler the start registers for calculated members gives it that resource's connection.
        [Fact]
        public void ACalculatedMemberSavedUnderAModelTakesTheModelsCubeConnection()
        {
            var folder = new ResourceProperties { Id = Guid.NewGuid(), ResourceType = "Folder" };
            var modelProperties = new ResourceProperties { Id = Guid.NewGuid(), ResourceType = nameof(ModelResource) };

            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            // The portal database's answers: the member's ancestry, the ancestors' types and the model itself.
            builder.RegisterInstance(Mock.Of<IResourceAncestryService>(a => a.AncestryProperties(It.IsAny<ResourceProperties>()) == new[] { folder, modelProperties }));
            var resources = new Mock<IInsecureResourceService>();
            builder.RegisterInstance(resources.Object);
            var container = builder.Build();
            var previousTypes = ResourceTypeInfoManager.Instance;
            // As Application_Start sets it: resources read their type names through it.
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();
            try
            {
                var model = new ModelResource();
                resources.Setup(r => r.GetResourceForRead(modelProperties.Id)).Returns(model);
                var member = new PelvazoCalculatedMember();

                container.Resolve<IResourcePersistHandler>().HandlePersist(member);

                Assert.IsType<ModelResourceCubeConnectionInfo>(member.Connection);
            }
            finally
            {
                ResourceTypeInfoManager.Instance = previousTypes;
            }
        }
    }
}

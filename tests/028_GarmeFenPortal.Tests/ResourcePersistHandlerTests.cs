using System;
using System.IO;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using Moq;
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
            var modelConnection = Mock.Of<IInheritedCubeConnectionInfo>();
            var model = new Mock<Resource>();
            model.As<ICanProvideACubeConnection>().Setup(m => m.GetCubeConnection()).Returns(modelConnection);
            var folder = new ResourceProperties { Id = Guid.NewGuid(), ResourceType = "Folder" };
            var modelProperties = new ResourceProperties { Id = Guid.NewGuid(), ResourceType = "Model" };

            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            // The portal database's answers: the member's ancestry, the ancestors' types and the model itself.
            builder.RegisterInstance(Mock.Of<IResourceAncestryService>(a => a.AncestryProperties(It.IsAny<ResourceProperties>()) == new[] { folder, modelProperties }));
            builder.RegisterInstance(Mock.Of<IResourceTypeInfoManager>(t => t.GetType("Model") == model.Object.GetType()));
            builder.RegisterInstance(Mock.Of<IInsecureResourceService>(r => r.GetResourceForRead(modelProperties.Id) == model.Object));
            var container = builder.Build();

            var member = new PelvazoCalculatedMember();
            container.Resolve<IResourcePersistHandler>().HandlePersist(member);

            Assert.Same(modelConnection, member.Connection);
        }
    }
}

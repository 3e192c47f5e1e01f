using System;
using System.IO;
using GalveDor.Core.ContentModels.V2;
using GarmeFen.Core.Contents;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using Moq;
using ObmeDor.UI.Content.Installed;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    /// <summary>
    /// Installed content (the modeller's installed solutions): the portal's container makes 026's SQL store, and a row
    /// stored under the content type "SolutionResource" is built, as SqlContentRepository builds it, by the builder
    /// registered for the resource type carrying that [ContentType] name. The solution packer stands in (its
    /// import/export side is not the store's).
    /// </summary>
    public class InstalledContentTests
    {
        [Fact]
        public void AnInstalledSolutionIsBuiltByTheSolutionContentBuilder()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var data = new byte[] { 1, 2, 3 };
            var packager = new Mock<ISolutionPackager>();
            var builder = new GarmeFen.Portal.Controllers.PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<Pelvazo.Web.Core.IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            builder.RegisterInstance(packager.Object);
            var container = builder.Build();
            var typeInfos = ResourceTypeInfoManager.Instance;
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();
            var solution = new SolutionResource();
            ResourceTypeInfoManager.Instance = typeInfos;
            packager.Setup(p => p.Unpack(data)).Returns(solution);

            Assert.IsType<SqlContentRepository>(container.Resolve<IContentRepository>());
            Assert.IsType<SqlActivityLogRepository>(container.Resolve<ISqlActivityLogRepository>());
            var id = new InstalledContentId(Guid.NewGuid());
            var metadata = new InstalledContentMetadata { InstalledContentId = id, ContentMetadata = new ContentMetadata { Type = "SolutionResource", ContentKey = "Sales" } };
            var content = Assert.IsType<InstalledSolutionContent>(container.Resolve<IInstalledContentBuilder>().Build("SolutionResource", id, data, metadata));

            Assert.Same(solution, content.ContentData);
            Assert.Equal(id.Value, content.Id);
            Assert.Same(metadata, content.InstalledContentMetadata);
        }
    }
}

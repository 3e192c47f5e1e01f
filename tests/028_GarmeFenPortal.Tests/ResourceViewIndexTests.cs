using System.Linq;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Blobs;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ResourceViewIndexTests
    {
        [Fact]
        public void RegisteredWebFormsViewsIndexTheirResourceTypesAndOnlyBlobsAreDownloads()
        {
            // The portal's own container, as Application_Start builds it (ContainerFactoryTests sets the app path).
            System.AppDomain.CurrentDomain.SetData(".appPath", System.IO.Path.GetFullPath(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new GarmeFen.Portal.Controllers.PortalContainerBuilderFactory().Create(Moq.Mock.Of<GarmeFen.Core.Settings.New.IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<Pelvazo.Web.Core.IRequestContext>();

            var index = builder.Build().Resolve<IResourceViewIndex>();

            Assert.IsType<CsvBlobView>(index["CsvBlob"]);
            Assert.True(index.IsDownloadOnly("CsvBlob"));
            Assert.IsType<ThemeResourceView>(index["Theme"]);
            Assert.False(index.IsDownloadOnly("Theme"));
            // A type no view is registered for falls back to the null view.
            Assert.IsType<NullResourceView>(index["NoSuchResourceType"]);
        }
    }
}

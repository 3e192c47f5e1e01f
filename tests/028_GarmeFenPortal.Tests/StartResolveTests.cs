using System;
using System.IO;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Settings.New;
using GarmeFen.Core.Telemetry;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers.ApplicationInsights;
using Moq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class StartResolveTests
    {
        [Fact]
        public void ContainerResolvesTheTelemetryBlobAndPathServicesOfTheStart()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<Pelvazo.Web.Core.IRequestContext>();
            var container = builder.Build();

            Assert.IsType<ApplicationInsightsTelemetryClient>(container.Resolve<IApplicationInsightsTelemetryClient>());
            Assert.IsType<SupportedBlobFactory>(container.Resolve<IInsecureBlobFactory>());
            Assert.IsType<ResourcePathFactory>(container.Resolve<IResourcePathFactory>());
        }

        [Fact]
        public void RelativePathGoesFromTheResourcesFolderAndResolvesBack()
        {
            var encoder = Mock.Of<IResourcePathEncoder>();
            Mock.Get(encoder).Setup(e => e.EscapePath(It.IsAny<System.Collections.Generic.IReadOnlyCollection<string>>()))
                .Returns((System.Collections.Generic.IReadOnlyCollection<string> p) => string.Join("/", p));
            var factory = new ResourcePathFactory(encoder, Mock.Of<GarmeFen.Core.Persistence.IResourceProvider>());
            var dashboard = factory.Create(new[] { "Org", "Sales", "Dashboard" });
            var report = factory.Create(new[] { "Org", "Shared", "Reports", "Report" });

            var relative = factory.CreateRelativePath(dashboard, report);

            Assert.Equal("../Shared/Reports/Report", relative.UnescapedPath);
            Assert.Equal(report, factory.ResolveRelativePath(dashboard, relative));
        }
    }
}

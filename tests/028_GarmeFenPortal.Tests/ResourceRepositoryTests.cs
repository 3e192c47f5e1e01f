using System;
using System.IO;
using System.Linq;
using System.Web;
using Autofac;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Moq;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class ResourceRepositoryTests
    {
        [Fact]
        public void ContainerResolvesTheResourceRepositoriesAndTheSecureResourceServiceTheStartNeeds()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new GarmeFen.Portal.Controllers.PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<Pelvazo.Web.Core.IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>()); // Application_Start registers its own
            var container = builder.Build();
            var previous = HttpContext.Current;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                Assert.IsType<ResourceRepository>(container.Resolve<IResourceRepository>());
                Assert.IsType<ResourceRepository>(container.Resolve<ISystemResourceRepository>());
                Assert.IsType<SecureResourceService>(container.Resolve<ISecureResourceService>());
                // Branding's theme factory and the MVC view states of Application_Start stood on these.
                Assert.NotNull(container.Resolve<GarmeFen.Resources.Themes.IThemeManagerFactory>());
                Assert.NotNull(container.Resolve<GarmeFen.Portal.Modules.MvcRequestViewStateProvider>());
                // The event engine (a repeated task of the start) evaluates events through these.
                Assert.NotNull(container.Resolve<GarmeFen.Resources.Events.EventEvaluator>());
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }

        [Fact]
        public void SecureProviderLeavesOutWhatThePrincipalMayNotOpen()
        {
            var open = new ResourceProperties { Id = Guid.NewGuid(), TagList = new[] { "Sales" } };
            var closed = new ResourceProperties { Id = Guid.NewGuid(), TagList = new[] { "Secret" } };
            var parent = Guid.NewGuid();
            var principal = new SecurityPrincipal();
            var resources = new Mock<IResourceProvider>();
            resources.Setup(r => r.GetResourceProperties(closed.Id)).Returns(closed);
            resources.Setup(r => r.SearchDescendantResourceProperties(parent)).Returns(new[] { open, closed });
            var security = new Mock<ISecurityService>();
            security.Setup(s => s.CanOpen(open, principal)).Returns(true);
            var provider = new SecureResourceProvider(resources.Object, security.Object);

            Assert.Null(provider.GetResourceProperties(closed.Id, principal));
            Assert.Equal(new[] { open }, provider.SearchDescendantResourceProperties(parent, principal));
            Assert.Equal(new[] { "Sales" }, provider.ResourceTags(parent, principal));
        }
    }
}

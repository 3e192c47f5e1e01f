using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Autofac;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using Moq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class AdminPageScriptsTests
    {
        [Fact]
        public void AdminPageScriptsResolveAndTheirApiModelGivesTheTypeScriptServicesActionUrls()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            var container = builder.Build();
            var previous = HttpContext.Current;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                // As a request resolves AdminController's scripts: in the request's scope.
                var scope = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()));
                Assert.Contains(scope.Resolve<IAdminClientObjectScripts>().OrderedScripts, s => s.Id.Contains("ApiModel"));

                var registration = new Mock<IMvcRegistration>();
                registration.SetupGet(r => r.ControllerBuilder).Returns(new ControllerBuilder());
                registration.SetupGet(r => r.Routes).Returns(RouteTable.Routes);
                registration.SetupGet(r => r.ModelBinders).Returns(new ModelBinderDictionary());
                registration.SetupGet(r => r.FilterProviders).Returns(new FilterProviderCollection());
                container.Resolve<MvcInitializer>().Initialize(registration.Object);

                var model = (ApiModel)scope.Resolve<ApiModelClientObjectBuilder>().Build();

                var resourceInfo = model.Controllers.Single(c => c.Name == "ResourceInfo");
                Assert.Equal("/ResourceInfo/Share", resourceInfo.Actions["Share"]);
                // Info's route is under an organization, and this request has none.
                Assert.False(resourceInfo.Actions.ContainsKey("Info"));
                Assert.DoesNotContain(model.Controllers, c => c.Name == "Admin");
            }
            finally
            {
                HttpContext.Current = previous;
                RouteTable.Routes.Clear();
            }
        }

        [Fact]
        public void TheTroubleshootPagesImagesAreEmbeddedUnderTheNamesItAsks()
        {
            foreach (var name in new[] { "TroubleshootError.svg", "TroubleshootStepsToResolve.svg" })
                Assert.NotEmpty(new Pelvazo.Web.Core.StyleSheets.EmbeddedImageDataLoader().GetRawData(new Pelvazo.Web.Core.StyleSheets.EmbeddedImage(
                    typeof(ResourceNames).Assembly, $"{typeof(GarmeFen.Portal.Pages.Diagnostics.DiagnosticText).Namespace}.{name}")));
        }
    }
}

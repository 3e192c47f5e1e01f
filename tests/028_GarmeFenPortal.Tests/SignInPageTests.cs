using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Routing;
using Autofac;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Models.Login;
using GarmeFen.Portal.Scripts;
using Moq;
using Pelvazo.Web.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class SignInPageTests
    {
        [Fact]
        public void TheSignInControllerResolvesAndServesOnlyTheSignInPagesFourClientObjectsInOrder()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            var container = builder.Build();
            var previous = HttpContext.Current;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/User/Login", ""), new HttpResponse(TextWriter.Null));
            try
            {
                // As a request for the sign-in page resolves its controller: in the request's scope.
                var scope = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()));
                var controller = scope.Resolve<UserController>();

                Assert.IsType<CombinedScriptResult>(controller.ClientObjects());
                var ids = scope.Resolve<ILoginClientObjectScripts>().OrderedScripts.Select(s => s.Id).ToList();
                Assert.Equal(4, ids.Count);
                Assert.Contains("TextEntries", ids[0]);
                Assert.Contains("Tooltips", ids[1]);
                Assert.Contains("PelvazoVariables", ids[2]);
                Assert.Contains("AvailableFeatureSwitches", ids[3]);
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }
    }
}

/*
 * Builds the full portal container and resolves the sign-in page's client object scripts in a
 * request scope. It expects exactly four builders, named by the last segment of their ids.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Routing;
using Autofac;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Models.Login;
using Moq;
using Pelvazo.Web.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class SignInPageTests
    {
        [Fact]
        public void TheSignInPageGetsOnlyItsFourClientObjects()
        {
            // HttpRuntime reads the application's physical and virtual paths from these AppDomain
            // keys. The physical path points three folders above the test binaries.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            var container = builder.Build();
            var previous = HttpContext.Current;
            // A request for the sign-in URL; the previous HttpContext.Current is restored in
            // finally.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/User/Login", ""), new HttpResponse(TextWriter.Null));
            try
            {
                // As UserController's sign-in page and its ClientObjects action get them: in the request's scope.
                var scope = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()));
                var ids = scope.Resolve<ILoginClientObjectScripts>().OrderedScripts.Select(s => s.Id).ToList();

                // Only the four builders the sign-in page names (the scripts are ordered by id), none of the portal's others.
                Assert.Equal(new[] { "AvailableFeatureSwitches", "PelvazoVariables", "TextEntries", "Tooltips" },
                    ids.Select(id => id.Substring(id.LastIndexOf('.') + 1)));
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }
    }
}

/*
 * Two checks of portal start-up and background work. The first builds the portal container and
 * runs MvcInitializer against a mocked MVC registration holding a fresh route collection, then
 * reads the admin routes it added. The second runs PublicationNotifier with a background runner
 * mock that captures the e-mail instead of sending it and checks that message. It then runs
 * DistributeEmailAction itself to show the message reaching the distributor.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Autofac;
using GarmeFen.Core;
using GarmeFen.Core.Email;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers.PublicationRules;
using GarmeFen.Resources.PublicationRules;
using Moq;
using Pelvazo.Threading;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class DirectoryAndOlapStartTests
    {
        [Fact]
        public void MvcsStartMapsTheAdminControllersRoutes()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new GarmeFen.Portal.Controllers.PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<Pelvazo.Web.Core.IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            var container = builder.Build();
            var previous = HttpContext.Current;
            // MvcInitializer runs with a current HTTP context for a request to the local root; the
            // previous context is restored in finally.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                // MVC's start: the controllers' attributed routes join RouteConfig's (AdminController's action route
                // "Admin" beside its controller route).
                var routes = new RouteCollection();
                // Every MVC registry that MvcInitializer writes to is a fresh instance, so nothing
                // reaches the application's global routes, binders or filters.
                var registration = new Mock<IMvcRegistration>();
                registration.SetupGet(r => r.ControllerBuilder).Returns(new ControllerBuilder());
                registration.SetupGet(r => r.Routes).Returns(routes);
                registration.SetupGet(r => r.ModelBinders).Returns(new ModelBinderDictionary());
                registration.SetupGet(r => r.FilterProviders).Returns(new FilterProviderCollection());
                container.Resolve<MvcInitializer>().Initialize(registration.Object);
                // Routes are looked up by name: "Admin" is the controller route with a catch-all
                // path, and "Admin.{action}" is the action route.
                Assert.Equal("Admin/{*path}", ((Route)routes["Admin"]).Url);
                Assert.Equal("Admin/{action}", ((Route)routes["Admin.{action}"]).Url);
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }

        [Fact]
        public async Task AFailedConditionIsMailedToThePublicationsSenderInTheBackground()
        {
            EmailInfo sent = null;
            var runner = new Mock<IBackgroundRunner>();
            // Only a Run call whose second argument is true matches and captures the e-mail; a
            // call with false would leave sent null.
            runner.Setup(r => r.Run<DistributeEmailAction, EmailInfo>(It.IsAny<EmailInfo>(), true)).Callback<EmailInfo, bool>((email, _) => sent = email);
            // The cloud setting reads true.
            var notifier = new PublicationNotifier(new PublicationRuleFromAddress(Mock.Of<ISystemSettingsStore>()), Mock.Of<IIsInCloudSetting>(s => s.Value), runner.Object);

            // Resources look their type info up on construction (as the 029 tests set it up).
            var types = new Pelvazo.DependencyInjection.Autofac.AutofacContainerBuilder();
            var assemblies = new[] { typeof(GarmeFen.Core.Resources.Resource).Assembly, typeof(PublicationRule).Assembly };
            types.RegisterInstance(Mock.Of<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>(p => p.Assemblies == assemblies)).As<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>();
            types.RegisterAttributedClasses(assemblies);
            // Resources read their type info from this global when they are constructed, so it
            // must be set before the PublicationRule below is created.
            GarmeFen.Core.Resources.ResourceTypeInfoManager.Instance = types.Build().Resolve<GarmeFen.Core.Resources.IResourceTypeInfoManager>();
            // Only the rule's name is checked in the message; the exception's text is not
            // asserted.
            notifier.NotifyConditionFailed(new PublicationRule { Name = new GarmeFen.Core.Localization.LocalizableString("Monthly sales") }, new Exception("no rows"));

            // The captured e-mail must be a ContentBasedEmailInfo, sent from and to one and the
            // same single address.
            var content = Assert.IsType<ContentBasedEmailInfo>(sent);
            Assert.Equal("report@example.com", content.From);
            Assert.Equal(new[] { "report@example.com" }, content.To);
            Assert.Contains("Monthly sales", content.MessageHtml);
            // The background action hands it to the portal's distributor.
            var distributor = new Mock<IEmailDistributor>();
            // Runs the action directly, as the background runner would, and expects exactly one
            // DistributeSafe call with the same e-mail and the default second argument.
            await new DistributeEmailAction(distributor.Object).Run(content);
            distributor.Verify(d => d.DistributeSafe(content, default), Times.Once);
        }
    }
}

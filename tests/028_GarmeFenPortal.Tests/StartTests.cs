/*
 * Starts portal pieces in memory and drives them as the application start would: Autofac
 * containers built from the portal's published assemblies, OWIN pipelines built with AppBuilder
 * and run through Send, and the static singletons the startup controller reads. Send wraps a bare
 * OWIN environment around a System.Web HttpContext, so middleware that works with System.Web
 * cookies and middleware that writes to the OWIN response both run. Http and Body read the results
 * back. Tests that swap statics put the originals back before they assert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using GarmeFen.Core;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.Owin;
using GarmeFen.Portal.Pages.Diagnostics;
using Microsoft.Owin;
using Microsoft.Owin.Builder;
using Moq;
using Owin;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Reflection.Assemblies;
using Serilog.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class StartTests
    {
        // As PortalContainerBuilderFactory builds it: the bin assemblies marked PublishedByPelvazo.
        internal static IPelvazoAssemblyProvider PortalAssemblies() => new SanitizingPelvazoAssemblyProvider(new AttributeFilteredAssemblyProvider(
            new DirectoryAssemblyProvider(AppDomain.CurrentDomain.BaseDirectory),
            new[] { typeof(Pelvazo.Attributes.PublishedByPelvazoAttribute), typeof(GalveDor.Core.PublishedByPelvazoAttribute) }));

        /// <summary>
        /// Each call builds a fresh container, so tests share no singletons. Unlike the container
        /// in the startup controller test, it registers neither PortalModule nor SecurityModule.
        /// </summary>
        private static Pelvazo.DependencyInjection.IContainer PortalContainer()
        {
            var assemblies = PortalAssemblies();
            var builder = new AutofacContainerBuilder();
            // Components that take the assembly provider get the same filtered set that was
            // scanned.
            builder.RegisterInstance(assemblies).As<IPelvazoAssemblyProvider>();
            builder.RegisterAttributedClasses(assemblies.Assemblies.ToArray());
            builder.DefaultRegistrations(assemblies);
            builder.RegisterMaybe();
            builder.RegisterModule<LoggingModule>();
            return builder.Build();
        }

        [Fact]
        public void ContainerFromThePortalsAssembliesResolvesAController()
        {
            // Resolving a concrete controller shows that it and its dependencies were found in the
            // scanned assemblies.
            var controller = PortalContainer().Resolve<ProductInfoController>();

            var content = (ContentResult)controller.ProductInfo();
            // ProductInfo answers with XML whose Name element holds the running product's name.
            Assert.Contains("<ProductInfo><Name>" + ProductInformation.Current.ProductName + "</Name>", content.Content);
        }

        [Fact]
        public void PortalsServicesRegisterAfterItsControllersWereScanned()
        {
            // The controller scan loads every type of the portal; under Mono, whose System.Web has no HtmlIframe, that
            // failed WebpageView's load, the portal's assembly then no longer listed its types and the container left it out.
            Assert.NotEmpty(new ControllerDescriptorProvider(PortalAssemblies()).ControllerDescriptors);
            // The scan has to find controllers, and the container has to register the portal's own
            // descriptor provider for the interface, which needs the portal assembly to have been
            // kept.
            Assert.IsType<ControllerDescriptorProvider>(PortalContainer().Resolve<Pelvazo.Web.Core.Api.IControllerDescriptorProvider>());
        }

        [Fact]
        public async Task StartupPageAnswersUntilTheApplicationIsInitialized()
        {
            // The status is not Complete at first, so the first request gets the startup page.
            var status = new AppStartupStatus(Logger.None, new IAppStartupStatusObserver[0]);
            // The renderer is never set up, only verified, so the 200 comes from the middleware
            // itself.
            var renderer = new Mock<IOwinRazorRenderer>();
            var scope = new AutofacContainerBuilder();
            scope.RegisterInstance(Mock.Of<IUpgradeStatusViewModelFactory>()).As<IUpgradeStatusViewModelFactory>();
            var app = new AppBuilder();
            app.UsePelvazoMiddleware(new StartupPageMiddleware(status, renderer.Object, Mock.Of<IOwinPaths>(), Mock.Of<IDiagnosticsChecker>(), scope.Build()));
            // The terminal handler answers 204, so a 204 shows that the startup page let the
            // request through.
            app.Run(c => { c.Response.StatusCode = 204; return Task.CompletedTask; });

            Assert.Equal(200, (await Send(app, "/Home", null)).Response.StatusCode);
            // The startup view was asked for exactly once, with an upgrade view model.
            renderer.Verify(r => r.Render(It.IsAny<IOwinResponse>(), "~/Views/Startup/Index.cshtml", It.IsAny<UpgradeViewModel>()), Times.Once);

            // Once the application is initialized, the middleware passes requests on.
            status.Status = InitializationStatus.Complete;
            Assert.Equal(204, (await Send(app, "/Home", null)).Response.StatusCode);
        }

        [Fact]
        public void StartupControllerReportsTheUpgradeProgressUntilTheApplicationIsReady()
        {
            // What the startup page polls while the application starts (AllowPreStartup).
            var assemblies = PortalAssemblies();
            // Like PortalContainer, but it also registers the portal and security modules, plus
            // mocks for services the test does not exercise.
            var builder = new AutofacContainerBuilder();
            builder.RegisterInstance(assemblies).As<IPelvazoAssemblyProvider>();
            builder.RegisterAttributedClasses(assemblies.Assemblies.ToArray());
            builder.DefaultRegistrations(assemblies);
            builder.RegisterModule<PortalModule>();
            builder.RegisterModule<SecurityModule>();
            builder.RegisterModule<LoggingModule>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Portal.Helpers.Branding.IBrandingProvider>()).As<GarmeFen.Portal.Helpers.Branding.IBrandingProvider>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Resources.IResourceOrganizationResolver>()).As<GarmeFen.Core.Resources.IResourceOrganizationResolver>();
            // No class implements ILicenseStore yet (Application_Start resolves one too).
            builder.RegisterInstance(Mock.Of<GarmeFen.Licensing.LicenseProvider.ILicenseStore>()).As<GarmeFen.Licensing.LicenseProvider.ILicenseStore>();
            // The same instance is registered, so the controller sees the test's later change to
            // Complete.
            var status = new AppStartupStatus(Logger.None, new IAppStartupStatusObserver[0]);
            builder.RegisterInstance(status).As<AppStartupStatus>();
            var container = builder.Build();
            // Application_Start sets the branding before anything builds a theme (the upgrade page's style sheets build
            // the base theme, which keeps these colours once read: the same as ThemeTests').
            var branding = StaticBrandingParameters.Instance;
            StaticBrandingParameters.Instance = Mock.Of<IBrandingParameters>(b =>
                b.DefaultDarkBrandColor == "#102030" && b.DefaultLightHighlightColor == "#8899AA" && b.DefaultDarkHighlightColor == "#334455");

            // The resource type manager is taken from this container and swapped in only while the
            // controller is built. The previous instance is kept so it can be put back.
            var typeInfos = GarmeFen.Core.Resources.ResourceTypeInfoManager.Instance;
            GarmeFen.Core.Resources.ResourceTypeInfoManager.Instance = container.Resolve<GarmeFen.Core.Resources.IResourceTypeInfoManager>();

            var contentUrls = GarmeFen.Portal.ContentUrlResolver.Instance;
            // Content URLs come from a mock while the controller is built.
            GarmeFen.Portal.ContentUrlResolver.Instance = Mock.Of<Pelvazo.Web.Core.IContentUrlResolver>();

            // The statics are restored right after the controller is resolved, so other tests see
            // the originals.
            var controller = container.Resolve<StartupController>();
            GarmeFen.Portal.ContentUrlResolver.Instance = contentUrls;
            StaticBrandingParameters.Instance = branding;
            GarmeFen.Core.Resources.ResourceTypeInfoManager.Instance = typeInfos;
            // The tracker comes from the same container as the controller, so the progress
            // reported here is what the controller returns.
            container.Resolve<IApplicationUpgradeProgressTracker>().Update(40, "Upgrading resources");

            // 40 percent and its message come back, while IsApplicationReady stays false because
            // Status is not yet Complete.
            var progress = controller.ApplicationUpgradeStatus().Data;
            Assert.Equal(40, progress.PercentComplete);
            Assert.Equal("Upgrading resources", progress.Message);
            Assert.False(progress.IsApplicationReady);
            Assert.False(controller.IsApplicationReady().Data);

            // Readiness follows the startup status: Complete turns IsApplicationReady true.
            status.Status = InitializationStatus.Complete;
            Assert.True(controller.IsApplicationReady().Data);
        }

        [Fact]
        public async Task CookieSignInRoundTrip()
        {
            // Every setting read returns db1, and both the database id and the secure key read
            // from this store.
            var store = Mock.Of<ISystemSettingsStore>(s => s.GetSetting(It.IsAny<ISetting>()) == "db1");
            // The cookie options are read only after the provider has been told that
            // initialization is Complete.
            var provider = new AuthenticationCookieOptionsProvider(Mock.Of<ISecurityConfiguration>(), Mock.Of<IProductInformation>(p => p.ProductName == "Garme Fen"),
                new SharedSecureKey(new SecureKeySetting(store)), new DatabaseId(store), Logger.None);
            ((IAppStartupStatusObserver)provider).OnNext(InitializationStatus.Complete);
            var app = new AppBuilder();
            app.UseCookieAuthentication(provider.CookieOptions);
            // On /signin the handler signs anna in, and on every path it writes the current user's
            // name, or nobody.
            app.Run(c =>
            {
                if (c.Request.Path.Value == "/signin")
                    c.Authentication.SignIn(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, "anna") }, "ApplicationCookie"));
                c.Response.Write(c.Authentication.User?.Identity?.Name ?? "nobody");
                return Task.CompletedTask;
            });

            var signIn = await Send(app, "/signin", null);
            // The cookie options write through the System.Web response, so the cookie is read from
            // there rather than from the OWIN headers.
            var cookies = Http(signIn).Response.Cookies;
            // The cookie name carries db1 from the store and the protocol reported by the security
            // mock, which is left unset.
            Assert.Equal("GarmeFen_db1_NotConfigured_2", cookies[0].Name);

            // Sending the cookie back authenticates the request as anna, and without it the user
            // is nobody.
            Assert.Equal("anna", Body(await Send(app, "/home", cookies)));
            Assert.Equal("nobody", Body(await Send(app, "/home", null)));
        }

        [Fact]
        public async Task UnconfiguredAuthenticationSendsToItsSetupPage()
        {
            // The protocol is left at the mock's default, so authentication counts as unconfigured
            // at first.
            var security = new Mock<ISecurityConfiguration>();
            // No path allows anonymous access, so every request is subject to the redirect.
            var paths = Mock.Of<IOwinPaths>(p => p.IsAnonymousAllowed(It.IsAny<IOwinContext>()) == false);
            var app = new AppBuilder();
            app.UsePelvazoMiddleware(new GarmeFen.Portal.Owin.Authentication.RedirectToAuthenticationSetupMiddleware(security.Object, paths));
            app.Run(c => { c.Response.StatusCode = 204; return Task.CompletedTask; });

            var response = (await Send(app, "/Home", null)).Response;
            // The redirect goes to the setup page and carries the original URL as returnUrl.
            Assert.Equal(302, response.StatusCode);
            Assert.StartsWith("/Admin/Authentication?returnUrl=", response.Headers["Location"]);

            // Once a protocol is set, the middleware passes the request on to the 204 handler.
            security.Setup(s => s.AuthenticationProtocol).Returns(AuthenticationProtocol.Windows);
            Assert.Equal(204, (await Send(app, "/Home", null)).Response.StatusCode);
        }

        /// <summary>
        /// Send stores the System.Web context under this key, and Http reads it back.
        /// </summary>
        private static HttpContextBase Http(IOwinContext context) => context.Get<HttpContextBase>("System.Web.HttpContextBase");

        /// <summary>
        /// Send always makes the response body a MemoryStream, so the cast holds.
        /// </summary>
        private static string Body(IOwinContext context) => System.Text.Encoding.UTF8.GetString(((MemoryStream)context.Response.Body).ToArray());

        /// <summary>
        /// Runs a GET for the path through the built pipeline and returns the context the
        /// middleware filled. If cookies is not null, they are copied into the System.Web request
        /// first.
        /// </summary>
        private static async Task<IOwinContext> Send(AppBuilder app, string path, HttpCookieCollection cookies)
        {
            // A real HttpContext lets System.Web cookie handling work, and its own response writes
            // to a StringWriter nobody reads.
            var http = new HttpContextWrapper(new HttpContext(new HttpRequest("", "http://localhost" + path, ""), new HttpResponse(new StringWriter())));
            for (var i = 0; cookies != null && i < cookies.Count; i++)
                http.Request.Cookies.Add(cookies[i]);
            // This is the smallest OWIN environment the middleware reads: method, scheme, path, a
            // Host header, response headers and a response body. OnSendingHeaders does nothing, so
            // callbacks registered there never run.
            var env = new Dictionary<string, object>
            {
                ["owin.RequestMethod"] = "GET", ["owin.RequestScheme"] = "http", ["owin.RequestPathBase"] = "",
                ["owin.RequestPath"] = path, ["owin.RequestQueryString"] = "",
                ["owin.RequestHeaders"] = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase) { ["Host"] = new[] { "localhost" } },
                ["owin.ResponseHeaders"] = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase),
                ["owin.ResponseBody"] = new MemoryStream(),
                ["server.OnSendingHeaders"] = new Action<Action<object>, object>((callback, state) => { }),
                ["System.Web.HttpContextBase"] = http,
            };
            // Build turns the pipeline into the raw OWIN application function, which is called
            // with env directly.
            await ((Func<IDictionary<string, object>, Task>)app.Build(typeof(Func<IDictionary<string, object>, Task>)))(env);
            // Wraps the same dictionary, so the status, headers and body written by the middleware
            // are visible.
            return new OwinContext(env);
        }
    }
}

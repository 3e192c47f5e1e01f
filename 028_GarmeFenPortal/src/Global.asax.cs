/*
 * Runs the portal's ASP.NET application lifecycle. Application_Start sets up logging, builds the
 * Autofac container and copies many resolved services into static holders that other code reads,
 * then starts OWIN, MVC and WebForms compilation. Init gives MonoSystemWeb wrappers that bind the
 * shared ambient request context and any per-request cultures around request steps. BeginRequest
 * adds framing and Content-Security-Policy headers, and PreRequestHandlerExecute may redirect to
 * an organization URL. EndRequest tears down request scopes and the request cache, and
 * Application_Error hands failures to the Error controller. Application_End and the
 * conflicting-app-domain handler coordinate shutdown through one shared ManualResetEvent.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reactive.Disposables;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Compilation;
using System.Web.Helpers;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.UI;
using System.Web.WebPages;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using Newtonsoft.Json;
using Serilog;
using WampSharp.Logging;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.ClientMessaging;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Logging;
using GarmeFen.Portal.Helpers.ServiceBus;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.Owin;
using GarmeFen.Portal.Owin.Authentication;
using GarmeFen.Portal.Pages;
using GarmeFen.Portal.Pages.Diagnostics;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Resources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Olap;
using GarmeFen.Resources.Olap.Connection.Adomd;
using GarmeFen.Resources.Olap.Connection.Amo;
using GarmeFen.Resources.Olap.QueryTracking;
using GarmeFen.Resources.PublicationRules;
using GarmeFen.Resources.Themes;
using Pelvazo.Caching;
using Pelvazo.Cryptography;
using Pelvazo.DependencyInjection;
using Pelvazo.Exceptions;
using Pelvazo.FeatureSwitching;
using Pelvazo.JsonSerialization;
using Pelvazo.Olap;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Reflection;
using Pelvazo.Reflection.Assemblies;
using Pelvazo.Security;
using Pelvazo.SystemInfo;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Caching;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;
using CompositeDisposable = System.Reactive.Disposables.CompositeDisposable;
using Disposable = System.Reactive.Disposables.Disposable;
using IThemeManagerFactory = GarmeFen.Resources.Themes.IThemeManagerFactory;

namespace GarmeFen.Portal
{
    public class Global : HttpApplication
    {
        /// <summary>
        /// These fields are static because ASP.NET pools many HttpApplication instances but calls
        /// Application_Start only once. Every instance reads the values assigned there, so they are
        /// null until startup has finished.
        /// </summary>
        private static IApplicationInitializer _applicationInitializer;
        private static ControllerExecutor _controllerExecutor;
        private static AntiForgeryCookieNameProvider _antiForgeryCookieName;
        private static IAuthenticationCookieOptionsProvider _authCookieOptions;
        private static OrganizationRedirection _orgRedirection;
        private static IRequestCacheHelper _requestCacheHelper;
        /// <summary>
        /// This is one ambient context shared by every request. It has no request of its own;
        /// SetContext binds a request and the returned disposable releases it. The container also
        /// receives it as IRequestContext and IRequestContextBoundary.
        /// </summary>
        private static readonly AmbientRequestContext RequestContext = new AmbientRequestContext();
        private static PortalLoggerControl _loggerControl;
        /// <summary>
        /// Application_End signals this event so that ConflictingAppDomainStarted can stop waiting.
        /// It starts unsignalled, so a wait only succeeds once shutdown has begun.
        /// </summary>
        private static readonly ManualResetEvent ApplicationEndEvent = new ManualResetEvent(initialState: false);

        public override void Init()
        {
            // The first delegate wraps a single request step: it binds the context and, only when
            // the request carries a culture set, overrides the current cultures. Both scopes end
            // as soon as the step returns.
            MonoSystemWeb.ExecuteRequestStep(this, (context, step) =>
                                 {
                                     // The context must be bound first because GetRequestCultures
                                     // reads from the bound request. Disposable.Empty keeps the
                                     // using statement valid when the request has no cultures.
                                     using (RequestContext.SetContext(context))
                                     using (RequestContext.GetRequestCultures() is { } cultureSet
                                                ? CurrentCultures.OverrideCultures(cultureSet)
                                                : Disposable.Empty)
                                         step();
                                 },
                                 // Mono 6.8 has no OnExecuteRequestStep: there the same binding is held from one
                                 // pipeline event to the next (MonoSystemWeb).
                                 context =>
                                 {
                                     // The context scope is created first and passed last to
                                     // CompositeDisposable, so it is disposed after the culture
                                     // override.
                                     var contextScope = RequestContext.SetContext(context);
                                     return new CompositeDisposable(RequestContext.GetRequestCultures() is { } cultureSet
                                                                        ? CurrentCultures.OverrideCultures(cultureSet)
                                                                        : Disposable.Empty, contextScope);
                                 });

            // The step wrappers are registered before base.Init, so they are in place before the
            // base pipeline initialisation runs.
            base.Init();
        }

        /// <summary>
        /// This runs just before the handler executes. It can therefore stop a request from
        /// reaching its page or controller.
        /// </summary>
        protected void Application_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            // There is nothing to inspect without a current HttpContext, so the method returns.
            if (HttpContext.Current is null)
                return;

            // The external URL is derived from the incoming request, so it can only be set once a
            // real request exists rather than at startup.
            _applicationInitializer.EnsureExternalUrlInitialized(RequestContext.Request);

            // Routes carrying this token are sent to the organization-specific URL that
            // OrganizationRedirection builds from the bound request context.
            if (RequestContext.RouteData.HasToken("shouldRedirectToOrganization"))
            {
                Response.Redirect(_orgRedirection.BuildRedirectUrl(RequestContext));
                // Ending the response stops the pipeline here, so the original handler never runs
                // for a redirected request.
                Response.End();
            }
        }

        protected void Application_PostRequestHandlerExecute(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The order matters. Logging comes first so that later steps can log, the container is
        /// built next, then the static holders are wired, and only then do OWIN, MVC and WebForms
        /// start, because they read those statics.
        /// </summary>
        protected void Application_Start(object sender, EventArgs e)
        {
            // The monitor is keyed by the application ID. When another app domain for the same
            // application starts, ConflictingAppDomainStarted runs.
            ConflictingAppDomainMonitor.Initialize(HttpRuntime.AppDomainAppId);
            ConflictingAppDomainMonitor.ConflictingAppDomainStarted += ConflictingAppDomainStarted;
            // The whole process is pinned to the invariant culture, so culture-sensitive
            // formatting only changes where a request overrides the culture in Init.
            SetInvariantCulture();
            MvcHandler.DisableMvcResponseHeader = true;

            // The anti-forgery helper no longer adds X-Frame-Options on its own. BeginRequest
            // decides per route whether to send SAMEORIGIN, so that embeddable routes can be
            // framed.
            AntiForgeryConfig.SuppressXFrameOptionsHeader = true;

            RemoveMobileDisplayMode();

            // The store is cleared before the container is built. A real store is only assigned
            // once it has been resolved from the container later in this method.
            PersistenceSettings.DatabaseConfigurationStore = null;

            // SignalR builds its serializer from the SignalR JSON settings. It looks for hubs only
            // in the assembly that contains PortalHub.
            GlobalHost.DependencyResolver.Register(typeof(JsonSerializer), () => JsonSerializer.Create(JsonSettings.SignalR));
            GlobalHost.DependencyResolver.Register(typeof(IAssemblyLocator), () => new EnumerableOfAssemblyLocator([typeof(PortalHub).Assembly]));

            // The resolver loads assemblies by short name when the runtime cannot bind a requested
            // assembly by itself.
            AppDomain.CurrentDomain.AssemblyResolve += PelvazoAssemblyResolver.ResolveAssemblyByShortName;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;

            // The cloud flag selects the logger type here. It is also registered in the container
            // and passed to the container builder factory, so both sides see the same value.
            var isInCloud = IsInCloudStaticSetting.Instance;
            var commitHash = StaticProductInformation.CommitHash;
            var applicationInstanceId = ApplicationInstanceId.New();

            _loggerControl = new PortalLoggerControl(new AppDataPathHelper(), applicationInstanceId, RequestContext);

            // In the cloud, logs go to the Seq URL and API key read from appSettings; on-premises
            // the local logger is used instead. A missing key yields a null argument for
            // CloudLogger.
            Log.Logger = isInCloud.Value
                ? _loggerControl.CloudLogger(ConfigurationManager.AppSettings["SeqUrl"], ConfigurationManager.AppSettings["SeqApiKey"])
                : _loggerControl.OnPremLogger();

            // WampSharp's logging is routed into the Serilog logger just configured. That is why
            // this call comes after Log.Logger is set.
            LogProvider.SetCurrentLogProvider(new WampSharpLogProvider(Log.Logger, new WampSharpLoggerFactory()));

            Log.ForContext("IsInCloud", isInCloud.Value)
                .ForContext("CommitHash", commitHash)
                .ForContext("AppDomain", HttpRuntime.AppDomainId)
                .Warning("Application starting...");

            // The identity provider is set here before the container is built, because the
            // container registers the same instance a few lines below.
            IdentityProvider.Current = new PelvazoWebIdentityProvider(RequestContext);

            // The resolve depth is raised before the container is built or used. The new value is
            // logged so that deep dependency graphs can be diagnosed.
            int newMaxResolveDepth = AutofacMaxResolveDepthChanger.IncreaseAutofacMaxResolveDepth();
            Log.Debug("Changed Autofac MaxResolveDepth to {MaxResolveDepth}", newMaxResolveDepth);

            var containerBuilder = new PortalContainerBuilderFactory().Create(isInCloud);
            // The boolean argument to RegisterInstance differs between registrations. Instances
            // passed true and those passed false may be owned differently when the container is
            // disposed in Application_End.
            containerBuilder.RegisterInstance(RequestContext, true).As<IRequestContext>().As<IRequestContextBoundary>();
            containerBuilder.RegisterInstance(isInCloud, false).As<IIsInCloudSetting>();
            containerBuilder.RegisterInstance(IdentityProvider.Current, false);
            containerBuilder.RegisterInstance(applicationInstanceId, false);
            containerBuilder.RegisterInstance(_loggerControl, true).As<ILoggerControl>();

            IContainer container = containerBuilder.Build();

            // The global container is published before the startables run and before any static
            // holder is wired.
            GlobalScope.GlobalContainer = container;

            container.StartStartables();

            // From here on, each resolved service is copied into a static holder. Code that cannot
            // use constructor injection reads these holders, so nothing should use them before
            // this method has got this far.
            PageKey.SetProvider(container.Resolve<IPageKeyProvider>());
            PersistenceSettings.DatabaseConfigurationStore = container.Resolve<IDatabaseConfigurationStore>();
            PersistenceSettings.AppDatabaseOnlineStatus = container.Resolve<IAppDatabaseOnlineStatus>();
            InsecureResourceService.Static = container.Resolve<IInsecureResourceService>();
            SecureResourceService.Static = container.Resolve<ISecureResourceService>();
            SystemResourceService.Static = container.Resolve<ISystemResourceService>();
            EncryptionSettingsProvider.KeyProvider = container.Resolve<IKeyProvider>();
            EncryptDecrypt.SetAesKeyProvider(container.Resolve<IAesKeyProvider>());
            PelvazoDataProtectionProvider.Instance = container.Resolve<IPelvazoDataProtectionProvider>();
            GarmeFenAccessPoint.Instance = container.Resolve<Licensing.AccessPointProvider.IAccessPoint>();
            StaticSettingFactory.SetGlobalScope(container.Resolve<Autofac.ILifetimeScope>());
            CacheProvider.SetDefaultCacheProvider(container.Resolve<InternalCacheProvider>());
            // This provider is built by hand rather than resolved. It combines the shared cache,
            // filtered by the Resource dependency, with the request context.
            CacheProvider.NoResourceCacheProvider = new InternalCacheProvider(new FilteredCacheManager(CacheProvider.Shared, CacheDependencies.Resource), container.Resolve<IRequestContext>());
            // The chained assignment also keeps a private copy that Application_EndRequest uses to
            // clear the cache after each request.
            RequestCacheHelper.Instance = _requestCacheHelper = container.Resolve<IRequestCacheHelper>();
            StaticOrganization.SetSource(container.Resolve<IOrganizationSource>());
            LicenseProviderService.Store = container.Resolve<ILicenseStore>();
            CurrentLicenseEvaluator.Instance = container.Resolve<ICurrentLicenseEvaluator>();
            LicensedFeaturesProvider.Instance = container.Resolve<ILicensedFeaturesProvider>();
            StaticSolutionsLicensingProvider.Current = container.Resolve<ISolutionLicensing>();
            StaticLicenseValidator.Instance = container.Resolve<ILicenseValidator>();
            ControllerLocator.Instance = container.Resolve<ControllerLocator>();
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();
            ContentUrlResolver.Instance = container.Resolve<IContentUrlResolver>();
            ResourceOnLoadHandler.Instance = container.Resolve<IResourceOnLoadHandler>();
            ResourceViewIndex.Static = container.Resolve<IResourceViewIndex>();
            PersistenceSettings.Manager = container.Resolve<IPersistenceManager>();
            PolicyAccess.Instance = container.Resolve<IPolicyAccess>();
            PivotTableOptionProvider.FontProvider = container.Resolve<IFontProvider>();
            FeatureSwitchOverrides.SetOverrideProvider(container.Resolve<IFeatureSwitchOverrideProvider>());
            FakeInjection.SetInstance(container.Resolve<IFakeInjector>());
            QueryTrackerProvider.Override(container.Resolve<IQueryTrackerProvider>());
            CubeDefinitionFactory.Override(container.Resolve<ICubeDefinitionFactory>());
            AmoDataManagerFactory.Override(container.Resolve<IAmoDataManagerFactory>());
            StaticAdomdConnectionFactory.Override = container.Resolve<IAdomdConnectionFactory>();
            StaticAdomdDataManagerFactory.Override(container.Resolve<IAdomdDataManagerFactory>());
            CanQueryCacheFactory.Override(container.Resolve<Func<ICanQueryCache>>());
            StaticCanQueryServiceFactory.Override(container.Resolve<ICanQueryServiceFactory>());
            StaticASConnectionStringBuilder.Override(container.Resolve<IASConnectionStringBuilder>());
            StaticAnalysisServicesSecurityHashHelper.Override(container.Resolve<ICubeSecurityHashHelper>());
            StaticAmoServerDataManager.Override(container.Resolve<IAmoServerDataManager>());
            StaticUserModelAnnotationInfoProvider.Override(container.Resolve<IUserModelAnnotationInfoProvider>());
            StaticEffectiveQueryUserProvider.Override(container.Resolve<IEffectiveQueryUserProvider>());
            StaticThrottledCubeUpdateTimes.Override(container.Resolve<IThrottledCubeUpdateTimes>());
            DirectoryAccessService.DirectoryAccess = container.Resolve<ISyncDirectoryAccess>();
            AnalysisServicesAccessTokenPopulator.Instance = container.Resolve<IAnalysisServicesAccessTokenPopulator>();
            SecurityService.PermissionsProvider = container.Resolve<IPermissionsProvider>();
            SecurityService.SolutionContentAccess = container.Resolve<ISolutionContentAccess>();
            PermissionsService.Current = container.Resolve<IPermissionsService>();
            PolicyHelper.Static = container.Resolve<IPolicyHelper>();
            ProfileService.Static = container.Resolve<IProfileService>();
            SecurityPrincipalProfileCache.Static = container.Resolve<ISecurityPrincipalProfileCache>();
            StaticBrandingParameters.Instance = container.Resolve<IBrandingParameters>();
            PortalThemeManager.Factory = container.Resolve<IThemeManagerFactory>();
            StaticResourceFactory.Current = container.Resolve<IResourceFactory>();
            PublicationRule.Publisher = container.Resolve<IPublicationRulePublisher>();
            MessengerFactory.Instance = container.Resolve<IMessengerFactory>();
            // This loader is built by hand from two resolved services and the existing
            // CurrentUserResourceService.Static instance.
            OptionalOrganizationResourcePathLoader.Instance = new OptionalOrganizationResourcePathLoader(container.Resolve<IOrganizationResourcePathFactory>(), CurrentUserResourceService.Static, container.Resolve<IOrganizationResourcePathLoader>());
            ResourceAncestryService.Instance = container.Resolve<IResourceAncestryService>();
            BlobFactory.Static = container.Resolve<IBlobFactory>();
            EmailAddressService.Instance = container.Resolve<IEmailAddressService>();
            SecurityPrincipalProvider.Instance = container.Resolve<ISecurityPrincipalProvider>();
            UserDirectory.Instance = container.Resolve<IUserDirectory>();
            GroupProvider.Instance = container.Resolve<IGroupProvider>();
            // The private fields set here are read by Application_Error, PreRequestHandlerExecute
            // and the IFrameCookies list used in BeginRequest.
            _controllerExecutor = container.Resolve<ControllerExecutor>();
            _applicationInitializer = container.Resolve<IApplicationInitializer>();
            _antiForgeryCookieName = container.Resolve<AntiForgeryCookieNameProvider>();
            _authCookieOptions = container.Resolve<IAuthenticationCookieOptionsProvider>();
            _orgRedirection = container.Resolve<OrganizationRedirection>();
            GarmeFen.Core.ProductInformation.Current = container.Resolve<IProductInformation>();

            // OWIN startup is handed its configured instance only after every static above has
            // been assigned.
            OwinStartupWrapper.Startup = container.Resolve<OwinStartup>();
            SystemInformation.Static = container.Resolve<ISystemInformation>();
            // The database monitor is started after PersistenceSettings has received its
            // online-status and configuration-store services.
            container.Resolve<IAppDatabaseMonitor>().Start();
            container.Resolve<MvcInitializer>().Initialize(MvcRegistration.Default);
            // WebForms pages are compiled last, once MVC is initialised. "Application Start
            // complete" is only logged if every earlier step succeeded.
            container.Resolve<WebFormsPagesCompiler>().Compile();
            Log.Information("Application Start complete");
        }

        /// <summary>
        /// MVC's default display modes include a mobile variant. Replacing them with one mode whose
        /// condition always returns true means only the plain view names are ever chosen.
        /// </summary>
        private static void RemoveMobileDisplayMode()
        {
            IList<IDisplayMode> displayModes = DisplayModeProvider.Instance.Modes;
            var defaultDisplayMode = new DefaultDisplayMode
                                     {
                                         ContextCondition = _ => true
                                     };
            displayModes.Clear();
            displayModes.Add(defaultDisplayMode);
        }

        /// <summary>
        /// ExceptionObject is typed as object and need not be an Exception, so the message comes
        /// from the exception when there is one and from the raw object otherwise.
        /// </summary>
        private static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception ex)
                Log.Fatal(ex, "Fatal unhandled exception: {Message}", ex.Message);
            else
                Log.Fatal("Fatal unhandled exception: {ExceptionObject}", e.ExceptionObject);

            // The logger is flushed here so that buffered sinks write this fatal entry before the
            // process is torn down.
            Log.CloseAndFlush();
        }

        /// <summary>
        /// An unobserved task failure is only logged, as a warning. Nothing else about it is
        /// handled here.
        /// </summary>
        private static void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Log.Warning(e.Exception, "Unobserved task exception: {Message}", e.Exception.Message);
        }

        /// <summary>
        /// The handler first aborts web sockets so that a newer app domain can take over. It then
        /// waits up to 30 seconds for Application_End to signal the event. If the wait times out,
        /// it aborts the sockets again and unloads this app domain itself.
        /// </summary>
        private static void ConflictingAppDomainStarted(object sender, EventArgs e)
        {
            Log.Information("Conflicting App Domain start detected, shutting down all web socket connections");
            CloseAllWebSockets();
            if (ApplicationEndEvent.WaitOne(TimeSpan.FromSeconds(30))) return;

            Log.Warning("Application end process didn't start in 30 seconds, forcing shutdown...");
            CloseAllWebSockets();
            HttpRuntime.UnloadAppDomain();
        }

        /// <summary>
        /// System.Web's internal web socket manager is reached by reflection: the type by name, its
        /// public static Current field, then AbortAllAndWait. Any failure along the way, such as
        /// the type not being found, is caught and logged as a warning.
        /// </summary>
        private static void CloseAllWebSockets()
        {
            try
            {
                typeof(HttpApplication).Assembly
                                       .GetType("System.Web.WebSockets.AspNetWebSocketManager")
                                       .InvokeMember("Current", BindingFlags.GetField | BindingFlags.Public | BindingFlags.Static, null, null, null)
                                       .InvokeMethod<object>("AbortAllAndWait");
            }
            catch (Exception e)
            {
                Log.Warning(e, "Error while shutting down all web socket connections");
            }
        }

        /// <summary>
        /// Both the current thread and the defaults for new threads are set, for culture and for UI
        /// culture, so that pool threads created later also start invariant.
        /// </summary>
        private static void SetInvariantCulture()
        {
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;
        }

        protected void Session_Start(object sender, EventArgs e)
        {
            Log.Debug("Session started: {SessionId}", Session.SessionID);
        }

        /// <summary>
        /// When a session ends, its read-only view state entries are cleared through a factory
        /// resolved in a short-lived scope. The scope is disposed afterwards, and any failure is
        /// swallowed.
        /// </summary>
        protected void Session_End(object sender, EventArgs e)
        {
            Log.Debug("Session ended: {SessionId}", Session.SessionID);

            try
            {
                using (var resolver = GlobalScope.BeginScope<Func<SessionId, ReadOnlySessionViewStateRepository>>(_ => { }))
                    resolver.Value(new SessionId(Session.SessionID)).Clear();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Headers are set at the very start of the request so they exist before anything is
        /// written. Frame options and CSP are only added for routes that carry an entryPath token.
        /// </summary>
        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            HttpRequest httpRequest = HttpContext.Current.Request;
            HttpResponse httpResponse = HttpContext.Current.Response;

            void SetHttpResponseHeaders()
            {
                // Embedding is allowed system-wide only when this setting is true. A route must
                // also carry canBeEmbedded to drop the frame restriction.
                var allowEmbeddingInIFrame = StaticSettingFactory.GetSystemSetting<AllowEmbeddingInIFrame>()
                    .Value;

                // The route is matched here directly because route data is not attached to the
                // request this early in the pipeline.
                RouteData matchingRoute = RouteTable.Routes.GetRouteData(new HttpContextWrapper(HttpContext.Current));

                if (allowEmbeddingInIFrame)
                {
                    // The cookie changes are deferred until headers are sent, so that cookies
                    // added later in the request are covered too.
                    MonoSystemWeb.AddOnSendingHeaders(httpResponse, 
                        context =>
                        {
                            for (int i = 0; i < context.Response.Cookies.Count; i++)
                            {
                                HttpCookie cookie = context.Response.Cookies[i];
                                // Names are matched by case-insensitive prefix against
                                // IFrameCookies. A cookie whose name merely starts with one of the
                                // listed names is treated the same way.
                                if (cookie != null && IFrameCookies.Any(c => cookie.Name.StartsWith(c, StringComparison.OrdinalIgnoreCase)))
                                {
                                    // A framed page running on another site needs SameSite=None to
                                    // receive these cookies. Browsers accept SameSite=None only
                                    // together with Secure, so both are set.
                                    MonoSystemWeb.SetSameSiteNone(cookie);
                                    cookie.Secure = true;
                                }
                            }
                        }
                    );
                }

                if (matchingRoute != null && matchingRoute.HasToken("entryPath"))
                {
                    // As an example, with the setting true but no canBeEmbedded token on the
                    // route, allowEmbedding is false. The response then gets SAMEORIGIN and
                    // frame-ancestors 'self'.
                    bool allowEmbedding = allowEmbeddingInIFrame && matchingRoute.HasToken("canBeEmbedded");
                    if (!allowEmbedding)
                    {
                        httpResponse.AddHeader("x-frame-options", "SAMEORIGIN");
                    }

                    ContentSecurityPolicy(allowEmbedding);
                }
            }

            // Plain http: and ws: sources are added only on non-HTTPS connections. On HTTPS, the
            // upgrade directive is appended instead.
            void ContentSecurityPolicy(bool allowEmbedding)
            {
                var urlHelper = new UrlHelper(httpRequest.RequestContext);
                // Violation reports are posted to the Report action of CspReport, whose URL is
                // built from the current request's routing.
                string reportUrl = urlHelper.Action(nameof(CspReportController.Report), "CspReport");
                string upgradeInsecureRequests = httpRequest.IsSecureConnection ? "upgrade-insecure-requests" : string.Empty; // Note: Don't do this on local dev servers as it will default to https port 443
                string frameAncestorsPolicy = allowEmbedding ? string.Empty : "frame-ancestors 'self'";
                string insecureHttp = !httpRequest.IsSecureConnection ? "http:" : string.Empty;
                string insecureWebsocket = !httpRequest.IsSecureConnection ? "ws:" : string.Empty;

                string[] policies =
                {
                    frameAncestorsPolicy ?? string.Empty,
                    $"connect-src https: wss: {insecureHttp} {insecureWebsocket}",
                    $"frame-src   https: {insecureHttp}",
                    $"img-src     https: {insecureHttp} data: blob:",
                    $"script-src  'self' 'unsafe-inline' 'unsafe-eval' 'report-sample' https://widget.intercom.io https://js.intercomcdn.com https://appsforoffice.microsoft.com",
                    $"media-src   'self' https://media.example/ https://media-dev.example/",
                    $"object-src  'self'",
                    $"report-uri  {reportUrl}",
                };

                // The enforced header joins the shared directives with "; " and appends the
                // upgrade directive last. On HTTP that last item is empty.
                httpResponse.AddHeader("Content-Security-Policy", policies.Concat([upgradeInsecureRequests ?? string.Empty]).Join("; "));
                // The report-only header repeats the enforced directives and adds style-src,
                // font-src and default-src. Those three are only reported to the report URL, never
                // enforced.
                httpResponse.AddHeader("Content-Security-Policy-Report-Only",
                                       policies.Concat(new[] // put these here for review only
                                                       {
                                                           @"style-src   'self' 'unsafe-inline'",
                                                           $"font-src    'self' https://fonts.intercomcdn.com/messenger-m4/proximanova-regular.woff "
                                                           + "https://fonts.intercomcdn.com/messenger-m4/proximanova-semibold.woff "
                                                           + "https://fonts.intercomcdn.com/messenger-m4/proximanova-regular-italic.woff "
                                                           + "https://fonts.intercomcdn.com/messenger-m4/proximanova-semibold-italic.woff' https://fonts.intercomcdn.com/messenger-m4/proximanova-regular.woff "
                                                           + "https://fonts.intercomcdn.com/messenger-m4/proximanova-semibold.woff "
                                                           + "https://fonts.intercomcdn.com/messenger-m4/proximanova-regular-italic.woff "
                                                           + "https://fonts.intercomcdn.com/messenger-m4/proximanova-semibold-italic.woff",
                                                           $"default-src 'self'",
                                                       })
                                                  .Join("; "));
            }

            // Resolving an application-relative path here forces URL content resolution early in
            // the request. The result itself is not read.
            void ModifyHttpRequest()
            {
                var urlHelper = new UrlHelper(httpRequest.RequestContext);
                string nonExistentPathOnlyHereToLoadAssetsForBundles = urlHelper.Content("~/Dummy");
            }

            SetHttpResponseHeaders();
            ModifyHttpRequest();
        }

        /// <summary>
        /// The list is rebuilt on every read from fields set in Application_Start. It therefore
        /// depends on startup having completed before any request sets headers.
        /// </summary>
        private static IEnumerable<string> IFrameCookies =>
            new[]
            {
                "_SessionId",
                _antiForgeryCookieName.CookieName,
                _authCookieOptions.CookieOptions.CookieName,
                SsoApiUserAuthenticationHandler.PerPageCookieName,
            };

        protected void Application_PostAuthenticateRequest(object sender, EventArgs e)
        {
        }

        protected void Application_PostAuthorizeRequest(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Request scopes are destroyed before the request cache is cleared. The null-conditional
        /// covers a request that ends before Application_Start has assigned the helper.
        /// </summary>
        protected void Application_EndRequest(object sender, EventArgs e)
        {
            FakeInjector.DestroyRequestScopes(HttpContext.Current);

            _requestCacheHelper?.ClearRequestCache();
        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The flow is: unwrap the error, log it, and map print timeouts to a friendlier message.
        /// Then clear the error so ASP.NET shows no error page of its own, and render through the
        /// Error controller.
        /// </summary>
        protected void Application_Error(object sender, EventArgs e)
        {
            // Mono's System.Web completes an async MVC action's error on a pool thread with no current context; this
            // request's own context is the one .NET gives here.
            HttpContext.Current ??= Context;
            Exception lastError = Server.GetLastError();
            // WebForms wraps page failures in HttpUnhandledException, so the inner exception is
            // the one logged and shown.
            if (lastError is HttpUnhandledException && lastError.InnerException != null)
                lastError = lastError.InnerException;

            if (lastError != null)
                LogException(lastError);

            // The check runs after logging, so the log keeps the original HttpException. The user
            // sees the localized print-timeout text instead.
            if (lastError is HttpException && IsPrintRequestTimeout())
                lastError = new ApplicationException(PageText.Error_PrintRequestTimeout);

            Server.ClearError();
            HttpContext.Current.ClearError();
            // This setting stops IIS from replacing the response with its own custom error page.
            HttpContext.Current.Response.TrySkipIisCustomErrors = true;

            // A postback cannot be re-rendered in place, so the error is parked in the current
            // user's cache with a one-minute sliding expiry. The browser is then redirected to
            // LastKnownError, which can read it back under the "LastException" key.
            if (HttpContext.Current.CurrentHandler.IfIs<Page>(p => p.IsPostBack))
            {
                if (lastError != null)
                    ((ICacheManager)CacheProvider.CurrentUser).Insert("LastException", lastError, CacheDependencies.Manual, CacheExpireType.Sliding, TimeSpan.FromMinutes(1));
                Response.RedirectToRoute(new { controller = "Error", action = "LastKnownError" });
            }
            else
            {
                // For any other request, the Error controller runs inside this same response with
                // the exception as a parameter. The context is bound so that code using the
                // ambient context sees this request.
                var context = new HttpContextWrapper(HttpContext.Current);
                using (RequestContext.SetContext(context))
                    _controllerExecutor.Execute(controllerName: "Error", action: "Error", parameters: new Dictionary<string, dynamic> { { "exception", lastError } }, httpContext: context);
            }

            // Need to use execute request to stop current request handling so that the "Error" controller can take over - otherwise the
            // current (broken) page continues rendering...
            HttpContext.Current.Response.End();
        }

        /// <summary>
        /// Only the URL up to the path is logged, so a query string such as ?id=7 is left out. A
        /// LocalizedException contributes its LogMessage rather than its user-facing Message.
        /// </summary>
        private static void LogException(Exception ex)
        {
            var requestUrl = HttpContext.Current?.Request.Url.GetLeftPart(UriPartial.Path);
            string message = (ex as LocalizedException)?.LogMessage ?? ex.Message;

            // The debug list is checked before the information list. An exception matching neither
            // is logged as a warning.
            if (ShouldDemoteToDebug(ex))
                Log.Debug(ex, "Error at {RequestUrl}: {Message}", requestUrl, message);
            else if (ShouldDemoteToInformation(ex))
                Log.Information(ex, "Error at {RequestUrl}: {Message}", requestUrl, message);
            else
                Log.Warning(ex, "Error at {RequestUrl}: {Message}", requestUrl, message);
        }

        private static bool ShouldDemoteToDebug(Exception ex) =>
            ex is ResourceDeletedException
            || ex is CubeConnectionFailedException
            || ex is SessionNotInitializedException
            || ex is SessionExpiredException
            || ex is SessionTimeoutDiagnosticException
            || ex is MdxSyntaxErrorException // There are usually many of those in a week, most of them user mistakes
            || ex is AnalysisServicesOperationCanceledException // Happens when the user navigates away or logs off while waiting for an operation
            || ex is PortalControllerFactoryResolutionException // If the user tries to navigate to an invalid page (which ends up duplicating the path), just debug log it.
            || ex is HttpException; // These are so low-level and the client doesn't get them, so just log them, as they could be important when other exceptions occur

        private static bool ShouldDemoteToInformation(Exception ex) =>
            ex is SecurityException
            || ex is InvalidBrowserException;

        /// <summary>
        /// A print request counts as timed out only when the request's timeout token has fired and
        /// the raw URL ends with the print URL built from the StatePocketKey parameter.
        /// </summary>
        private bool IsPrintRequestTimeout()
        {
            return Request.TimedOutToken.IsCancellationRequested &&
                   Request.RawUrl.EndsWith(PrintResourceToPdfController.PrintUrlForStatePocket(Request.Params["StatePocketKey"]));
        }

        /// <summary>
        /// The event is signalled first, so that a waiting ConflictingAppDomainStarted returns
        /// instead of unloading the domain. Next the container is disposed, then the logger is
        /// flushed. The logger control and the event are disposed in finally, even when disposal
        /// throws and the error is rethrown.
        /// </summary>
        protected void Application_End(object sender, EventArgs e)
        {
            try
            {
                ApplicationEndEvent.Set();

                // This logger carries the runtime's shutdown message and stack trace when they can
                // be read. That way the "ending" entries record why the domain is going down.
                ILogger endingLogger = EndingApplicationLogger();
                endingLogger.Warning("Application ending...");

                ((IDisposable)GlobalScope.GlobalContainer)?.Dispose();

                endingLogger.Information("Application has ended gracefully");
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error while ending application");
                throw;
            }
            finally
            {
                Log.CloseAndFlush();
                _loggerControl.Dispose();
                ApplicationEndEvent.Dispose();
            }
        }

        /// <summary>
        /// When the private runtime instance cannot be read, the plain global logger is used
        /// without the shutdown properties.
        /// </summary>
        private static ILogger EndingApplicationLogger()
        {
            HttpRuntime runtime = GetCurrentHttpRunTime();
            if (runtime is null)
            {
                return Log.Logger;
            }

            string message = GetHttpRunTimeValue(runtime, "_shutDownMessage");
            string stackTrace = GetHttpRunTimeValue(runtime, "_shutDownStack");

            return Log.ForContext("ShutDownMessage", message)
                      .ForContext("ShutDownStack", stackTrace);
        }

        /// <summary>
        /// HttpRuntime keeps its single instance in the private static _theRuntime field, which is
        /// read by reflection here.
        /// </summary>
        private static HttpRuntime GetCurrentHttpRunTime()
        {
            var runtime = (HttpRuntime)typeof(HttpRuntime).InvokeMember("_theRuntime",
                                                                        BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetField,
                                                                        null,
                                                                        null,
                                                                        null);
            return runtime;
        }

        /// <summary>
        /// Reads a private string instance field by name. The value is cast directly, so a
        /// non-string field would throw.
        /// </summary>
        private static string GetHttpRunTimeValue(HttpRuntime runtime, string fieldName)
        {
            return (string)runtime.GetType()
                                  .InvokeMember(fieldName,
                                                BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField,
                                                null,
                                                runtime,
                                                null);
        }
    }
}

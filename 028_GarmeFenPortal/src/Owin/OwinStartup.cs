/*
 * Assembles the portal's OWIN pipeline once at startup from injected middleware and settings.
 * Configure registers components in a fixed order, and each request passes through them in that
 * order. The order is CORS, localization and error handling, request restrictions and redirects,
 * database and application initialization, the startup page, organization and authentication-setup
 * checks, and header removal. After those come the "/ws" WebSocket transport and identity setup, a
 * second localization pass, then policy and authorization checks, SignalR, and Web API last. The
 * shared Web API configuration is adjusted before it is attached and initialized. Each
 * IOwinStartable is then started, and CORS policy is worked out separately for every request.
 */
using Autofac;
using Autofac.AttributeExtensions;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.WebApi.Extensions.Compression.Server;
using Microsoft.Extensions.Http.Logging;
using Microsoft.Owin.Cors;
using Microsoft.Owin.Infrastructure;
using Microsoft.Owin.Logging;
using Microsoft.Owin.Security;
using Owin;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Extensions.Compression.Core.Compressors;
using System.Net.Http.Extensions.Compression.Core.Interfaces;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;
using System.Web.UI;
using GarmeFen.Core;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Owin.Authentication;
using GarmeFen.Portal.Pages;
using GarmeFen.Portal.Pages.Diagnostics;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using Pelvazo.JsonSerialization;
using Pelvazo.Reflection.Assemblies;
using Pelvazo.Threading;
using Pelvazo.Wamp.Owin;
using Pelvazo.Web.Core;
using Serilog;
using ILogger = Serilog.ILogger;

namespace GarmeFen.Portal.Owin
{
    internal class OwinStartup
    {
        private readonly ILogger _logger;
        private readonly NonCloudRequestsRestrictionMiddleware _nonCloudRequestsRestrictionMiddleware;
        private readonly DatabaseInitializationMiddleware _databaseInitializationMiddleware;
        private readonly ApplicationInitializationMiddleware _applicationInitializationMiddleware;
        private readonly EnsureOrganizationExistsMiddleware _ensureOrganizationExists;
        private readonly StartupPageMiddleware _startupPageMiddleware;
        private readonly TroubleshootingPageMiddleware _troubleshootingPageMiddleware;
        private readonly PolicyInitializationMiddleware _policyInitializationMiddleware;
        private readonly EnsureUserAuthorizedMiddleware _ensureUserAuthorizedMiddleware;
        private readonly IdentityStartup _identityStartup;
        private readonly RedirectToAuthenticationSetupMiddleware _redirectToAuthenticationSetup;
        private readonly IOwinWebSocketTransportProvider _webSocketTransportProvider;
        private readonly IEnumerable<IOwinStartable> _owinStartables;
        private readonly IEnumerable<IWebApiConfiguration> _webApiConfigurations;
        private readonly IHttpControllerActivator _portalWebApiControllerFactory;
        private readonly HttpConfiguration _webApiConfiguration;
        private readonly RedirectToPrimaryDomainMiddleware _redirectToPrimaryDomainMiddleware;
        private readonly ServerHeaderRemoverMiddleware _serverHeaderRemoverMiddleware;
        private readonly Microsoft.Owin.Logging.ILoggerFactory _owinLoggerFactory;
        private readonly IPelvazoAssemblyProvider _pelvazoAssemblyProvider;
        private readonly RequestLocalizationMiddleware _requestLocalizationMiddleware;
        private readonly IExcelClientValidation _excelClientValidation;

        /// <summary>
        /// The constructor only stores its dependencies; nothing is registered until Configure
        /// runs.
        /// </summary>
        public OwinStartup(ILogger logger,
                           NonCloudRequestsRestrictionMiddleware nonCloudRequestsRestrictionMiddleware,
                           DatabaseInitializationMiddleware databaseInitializationMiddleware,
                           ApplicationInitializationMiddleware applicationInitializationMiddleware,
                           EnsureOrganizationExistsMiddleware ensureOrganizationExists,
                           StartupPageMiddleware startupPageMiddleware,
                           TroubleshootingPageMiddleware troubleshootingPageMiddleware,
                           PolicyInitializationMiddleware policyInitializationMiddleware,
                           EnsureUserAuthorizedMiddleware ensureUserAuthorizedMiddleware,
                           IdentityStartup identityStartup,
                           RedirectToAuthenticationSetupMiddleware redirectToAuthenticationSetup,
                           IOwinWebSocketTransportProvider webSocketTransportProvider,
                           IEnumerable<IOwinStartable> owinStartables,
                           IEnumerable<IWebApiConfiguration> webApiConfigurations,
                           IHttpControllerActivator portalWebApiControllerFactory,
                           HttpConfiguration webApiConfiguration,
                           RedirectToPrimaryDomainMiddleware redirectToPrimaryDomainMiddleware,
                           ServerHeaderRemoverMiddleware serverHeaderRemoverMiddleware,
                           Microsoft.Owin.Logging.ILoggerFactory owinLoggerFactory,
                           IPelvazoAssemblyProvider pelvazoAssemblyProvider,
                           RequestLocalizationMiddleware requestLocalizationMiddleware,
                           IExcelClientValidation excelClientValidation)
        {
            _logger = logger;
            _nonCloudRequestsRestrictionMiddleware = nonCloudRequestsRestrictionMiddleware;
            _databaseInitializationMiddleware = databaseInitializationMiddleware;
            _applicationInitializationMiddleware = applicationInitializationMiddleware;
            _ensureOrganizationExists = ensureOrganizationExists;
            _startupPageMiddleware = startupPageMiddleware;
            _troubleshootingPageMiddleware = troubleshootingPageMiddleware;
            _policyInitializationMiddleware = policyInitializationMiddleware;
            _ensureUserAuthorizedMiddleware = ensureUserAuthorizedMiddleware;
            _identityStartup = identityStartup;
            _redirectToAuthenticationSetup = redirectToAuthenticationSetup;
            _webSocketTransportProvider = webSocketTransportProvider;
            _owinStartables = owinStartables;
            _webApiConfigurations = webApiConfigurations;
            _portalWebApiControllerFactory = portalWebApiControllerFactory;
            _webApiConfiguration = webApiConfiguration;
            _redirectToPrimaryDomainMiddleware = redirectToPrimaryDomainMiddleware;
            _serverHeaderRemoverMiddleware = serverHeaderRemoverMiddleware;
            _owinLoggerFactory = owinLoggerFactory;
            _pelvazoAssemblyProvider = pelvazoAssemblyProvider;
            _requestLocalizationMiddleware = requestLocalizationMiddleware;
            _excelClientValidation = excelClientValidation;
        }

        /// <summary>
        /// Order of the calls below is the order of request processing, so moving a line changes
        /// which checks run before which.
        /// </summary>
        public void Configure(IAppBuilder app)
        {
            _logger.Information("Configuring OWIN");

            // The logger factory is set before any middleware is added, so components registered
            // afterwards can get their loggers from it.
            app.SetLoggerFactory(_owinLoggerFactory);

            // Authentication middleware that names no sign-in type of its own will sign identities
            // in as "ApplicationCookie".
            app.SetDefaultSignInAsAuthenticationType("ApplicationCookie");
            // CORS is registered first, so its handling happens before any of the gatekeeping
            // middleware below.
            ConfigureCors(app);

            app.UsePelvazoMiddleware(_requestLocalizationMiddleware);
            // Placed early so its try/catch surrounds everything registered after it; an exception
            // thrown by the localization middleware before it is not caught there.
            app.UsePelvazoMiddleware(_troubleshootingPageMiddleware);
            app.UsePelvazoMiddleware(_nonCloudRequestsRestrictionMiddleware);
            app.UsePelvazoMiddleware(_redirectToPrimaryDomainMiddleware);
            // Database initialization comes before application initialization and the startup
            // page, which reports on startup status.
            app.UsePelvazoMiddleware(_databaseInitializationMiddleware);
            app.UsePelvazoMiddleware(_applicationInitializationMiddleware);
            app.UsePelvazoMiddleware(_startupPageMiddleware);
            app.UsePelvazoMiddleware(_ensureOrganizationExists);
            // This runs after the organization check, so a request reaches it only once that check
            // lets it through.
            app.UsePelvazoMiddleware(_redirectToAuthenticationSetup);
            app.UsePelvazoMiddleware(_serverHeaderRemoverMiddleware);

            // The WebSocket transport is attached at "/ws" ahead of identity setup and the policy
            // and authorization middleware registered later.
            _webSocketTransportProvider.Configure(app, "/ws");
            _identityStartup.Configure(app);

            // The localization middleware is registered a second time here, so requests that get
            // this far pass through it twice.
            app.UsePelvazoMiddleware(_requestLocalizationMiddleware);
            app.UsePelvazoMiddleware(_policyInitializationMiddleware);
            // Authorization is checked after identity setup and policy initialization, which come
            // before it in the pipeline.
            app.UsePelvazoMiddleware(_ensureUserAuthorizedMiddleware);

            app.MapSignalR();
            // Index 0 makes the compression handler the outermost message handler, so it handles
            // responses from every handler added after it.
            _webApiConfiguration.MessageHandlers.Insert(0, new ServerCompressionHandler(new GZipCompressor(), new DeflateCompressor()));
            
            // Swapping the activator makes Web API create controllers through the injected factory
            // instead of its default one.
            _webApiConfiguration.Services.Replace(typeof(IHttpControllerActivator), _portalWebApiControllerFactory);
            _webApiConfiguration.Services.Replace(typeof(IAssembliesResolver), new WebApiAssembliesResolver(_pelvazoAssemblyProvider));
            // Error details go only to local requests; remote callers get responses without them.
            _webApiConfiguration.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.LocalOnly;
            // Extra configurations run after the replacements above, in enumeration order, so they
            // can override them.
            _webApiConfigurations.ForEach(c => c.Configure(_webApiConfiguration));
            app.UseWebApi(_webApiConfiguration);
            // EnsureInitialized completes the configuration now, before the first request arrives.
            _webApiConfiguration.EnsureInitialized();
            // Startables run only after the whole pipeline and Web API are in place.
            StartOwinTasks();
            
            _logger.Information("OWIN Configured");
        }

        private void StartOwinTasks()
        {
            // Every error logged below carries the property StartOwinTasks = true.
            var logger = _logger.ForContext("StartOwinTasks", true);
            foreach (var owinStartable in _owinStartables)
            {
                // Each start has its own try, so one failing startable is logged and the rest
                // still start; Configure does not fail.
                try
                {
                    owinStartable.Start();
                }
                catch (Exception e)
                {
                    logger.Error(e, "Failed to start {OwinStartupType}", owinStartable.GetType().FullName);
                }
            }
        }

        private void ConfigureCors(IAppBuilder app)
        {
            app.UseCors(new CorsOptions
            {
                PolicyProvider = new CorsPolicyProvider
                {
                    PolicyResolver = request =>
                    {
                        var policy = new System.Web.Cors.CorsPolicy
                        {
                            AllowAnyHeader = true,
                            AllowAnyMethod = true,
                            AllowAnyOrigin = PortalSwitch.CorsAllowAnyOrigin.Enabled,
                            SupportsCredentials = true,
                            Origins =
                            {
                                request.Uri.GetLeftPart(UriPartial.Authority)
                            }
                        };
                        // Header lookups go through a delegate over the request headers, so the
                        // Excel validation only reads the headers it asks for.
                        var headers = new HeaderAccessor(name => request.Headers[name]);
                        var allowedExcelOrigins = _excelClientValidation.GetAllowedExcelOrigins(
                            request.Method, headers);
                        // Origins approved for this method and these headers are added to the
                        // request's own origin.
                        policy.Origins.AddRange(allowedExcelOrigins);

                        return Task.FromResult(policy);
                    }
                }
            });
        }
    }
}

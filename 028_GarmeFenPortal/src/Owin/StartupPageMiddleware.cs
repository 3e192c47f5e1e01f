/*
 * Serves a startup status page in place of the normal response until application initialization is
 * complete, except on paths allowed before startup. Before rendering, it requires the minimal
 * diagnostics to pass. It then resolves the upgrade status view model factory from a child
 * lifetime scope and renders the page with the Razor renderer.
 */
using Autofac;
using Autofac.AttributeExtensions;
using Microsoft.Owin;
using Serilog;
using System;
using System.Threading.Tasks;
using GarmeFen.Core.Initialization;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Pages;
using GarmeFen.Portal.Pages.Diagnostics;
using Pelvazo.DependencyInjection;
using ILifetimeScope = Pelvazo.DependencyInjection.ILifetimeScope;

namespace GarmeFen.Portal.Owin
{
    public class StartupPageMiddleware : IPelvazoOwinMiddleware
    {
        private readonly AppStartupStatus _appStartupStatus;
        private readonly IOwinRazorRenderer _razorRenderer;
        private readonly IOwinPaths _paths;
        private readonly IDiagnosticsChecker _diagnosticsChecker;
        private readonly ILifetimeScope _scope;

        public StartupPageMiddleware(AppStartupStatus appStartupStatus,
                                     IOwinRazorRenderer razorRenderer,
                                     IOwinPaths paths,
                                     IDiagnosticsChecker diagnosticsChecker,
                                     ILifetimeScope scope)
        {
            _appStartupStatus = appStartupStatus;
            _razorRenderer = razorRenderer;
            _paths = paths;
            _diagnosticsChecker = diagnosticsChecker;
            _scope = scope;
        }

        public async Task Invoke(IOwinContext context, Func<Task> next)
        {
            if (ShouldShowStartupPage(context))
            {
                _diagnosticsChecker.EnsureDiagnosticsPass(DiagnosticsConfig.Minimal);
                // The child scope is disposed once rendering finishes, releasing whatever was
                // resolved to build the model.
                using var scope = _scope.BeginLifetimeScope();
                var model = scope.Resolve<IUpgradeStatusViewModelFactory>().Create();
                // Next is not called, so the request ends with the startup page.
                _razorRenderer.Render(context.Response, "~/Views/Startup/Index.cshtml", model);
            }
            else
            {
                await next();
            }
        }

        private bool ShouldShowStartupPage(IOwinContext context)
        {
            // Both conditions must hold: startup is not complete and the path is not on the
            // pre-startup allow list.
            return _appStartupStatus.Status != InitializationStatus.Complete
                   && !_paths.IsAllowedPreStartup(context);
        }
    }
}

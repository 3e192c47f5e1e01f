/*
 * Creates a child container scope for each web request, configured from that request. Every scope
 * gets the request module and a theme manager; the user module is added only when a user is
 * available and startup has reached the Responsive stage, and session registrations only when the
 * request carries a session.
 */
using System.Web.Routing;
using GarmeFen.Core;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Printing.Resources.Scorecards;
using GarmeFen.Resources;
using GarmeFen.Resources.DataSources;
using Pelvazo.DependencyInjection;
using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Modules
{
    /// <summary>
    /// A factory for sub-scopes that are created per url request.
    /// </summary>
    public class RequestScopeFactory : IRequestScopeFactory
    {
        private readonly ILifetimeScope _parentScope;
        private readonly AppStartupStatus _appStartupStatus;

        public RequestScopeFactory(ILifetimeScope parentScope, AppStartupStatus appStartupStatus)
        {
            _parentScope = parentScope;
            _appStartupStatus = appStartupStatus;
        }
        
        public ILifetimeScope Create(RequestContext request)
        {
            return _parentScope.BeginLifetimeScope(b => Configure(b, request));
        }

        private void Configure(ContainerBuilder builder, RequestContext request)
        {
            // Stages are compared by their order, so any stage at or after Responsive passes;
            // before it, no user registrations are added even when a user is present.
            if (User.IsAvailable && _appStartupStatus.Status >= StartupStage.Responsive)
            {
                builder.RegisterModule(new UserModule(User.CurrentUser));
            }

            builder.RegisterModule(new RequestModule(request));
            // BuildBaseTheme runs again for every resolve, since each resolve creates a new
            // PortalThemeManager.
            builder.Register(c =>
                {
                    return new PortalThemeManager(new Box<ITheme>(BaseThemeBuilder.BuildBaseTheme()));
                }).As<IThemeManager>().AsSelf()
                   .InstancePerDependency();

            var session = request.HttpContext.Session;
            if (session != null)
            {
                // The session module comes from the parent scope, because the scope being
                // configured does not exist yet while this builder runs.
                _parentScope.Resolve<ISessionModule>().Configure(builder, session);
            }
        }
    }
}

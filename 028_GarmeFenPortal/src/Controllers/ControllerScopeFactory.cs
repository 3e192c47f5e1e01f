/*
 * Chooses the dependency lifetime scope a controller runs in. A request whose route data carries
 * the shouldUseOrganizationFromUrl token gets a view-state scope, built from a view state looked
 * up through the session. Any other request, including one with a null request context, gets a
 * plain request scope. The view state comes from a read-only session repository keyed by the
 * session ID. A NullViewState is used instead when the controller disables session state or there
 * is no session.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using Pelvazo.Web.Core;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.ViewStates;

namespace GarmeFen.Portal.Controllers
{
    public class ControllerScopeFactory : IControllerScopeFactory
    {
        private readonly IViewStateScopeFactory _viewStateScopeFactory;
        private readonly IRequestScopeFactory _requestScopeFactory;
        private readonly IMvcRequestViewStateProvider _requestViewStateProvider;
        /// <summary>
        /// Turns the request context into the RequestViewStateInfo that the provider uses to locate
        /// the view state.
        /// </summary>
        private readonly Func<RequestContext, RequestViewStateInfo> _parseRequest;
        /// <summary>
        /// Builds a read-only view-state repository for one session. It is called afresh on each
        /// view-state lookup.
        /// </summary>
        private readonly Func<SessionId, ReadOnlySessionViewStateRepository> _viewStateRepositoryFactory;

        public ControllerScopeFactory(IViewStateScopeFactory viewStateScopeFactory, IRequestScopeFactory requestScopeFactory, IMvcRequestViewStateProvider requestViewStateProvider, Func<RequestContext, RequestViewStateInfo> parseRequest, Func<SessionId, ReadOnlySessionViewStateRepository> viewStateRepositoryFactory)
        {
            _viewStateScopeFactory = viewStateScopeFactory;
            _requestScopeFactory = requestScopeFactory;
            _requestViewStateProvider = requestViewStateProvider;
            _parseRequest = parseRequest;
            _viewStateRepositoryFactory = viewStateRepositoryFactory;
        }

        public ILifetimeScope Create(Type controllerType, RequestContext requestContext)
        {
            if (RouteHasOrganization(requestContext))
            {
                var info = GetViewState(controllerType, requestContext);
                return _viewStateScopeFactory.Create(info, requestContext);
            }

            return _requestScopeFactory.Create(requestContext);
        }

        private static bool RouteHasOrganization(RequestContext requestContext)
        {
            // A null context short-circuits to false, so Create falls back to the request scope
            // without dereferencing it.
            return requestContext != null
                   && requestContext.RouteData.HasToken("shouldUseOrganizationFromUrl");
        }

        private IViewState GetViewState(Type controllerType, RequestContext requestContext)
        {
            // Reads SessionStateAttribute from the controller type. When the attribute is absent
            // this gives null, the null-conditional comparison with Disabled is false, and the
            // session check alone decides.
            var sessionState = controllerType.GetCustomAttribute<SessionStateAttribute>();
            if (sessionState?.Behavior == SessionStateBehavior.Disabled ||
                requestContext.HttpContext.Session == null)
            {
                return new NullViewState();
            }

            var sessionId = new SessionId(requestContext.HttpContext.Session.SessionID);
            var requestViewStateInfo = _parseRequest(requestContext);
            return _requestViewStateProvider.GetViewState(requestViewStateInfo, _viewStateRepositoryFactory(sessionId), controllerType);
        }
    }
}

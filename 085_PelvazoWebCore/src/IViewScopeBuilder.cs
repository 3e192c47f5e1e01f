/*
 * Starts building a dependency-injection scope in one of two ways. It takes either a resource view
 * state with a user, or a request view state with its routing RequestContext, and both return a
 * builder context.
 */
using System.Security.Principal;
using System.Web.Mvc;
using System.Web.Routing;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core
{
    public interface IViewScopeBuilder
    {
        IViewScopeBuilderContext ForResourceViewState(IResourceViewState viewState, GarmeFen.Core.Security.User user);
        IViewScopeBuilderContext ForRequestViewState(IViewState viewState, RequestContext request);
    }
}

/*
 * Exposes, on an organization-scoped route, the MDX text that IModelRoleNamedSetMdxGenerator
 * produces for the named set resource held in the injected view state.
 */
using System.Web.Mvc;
using GarmeFen.Portal.ViewStates;
using Pelvazo.Query;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers;
 
[ResourceController]
public class PelvazoNamedSetController : Controller
{
    private readonly NamedSetViewState viewState;
    private readonly IModelRoleNamedSetMdxGenerator modelRoleNamedSetMdxGenerator;

    public PelvazoNamedSetController(NamedSetViewState viewState, IModelRoleNamedSetMdxGenerator modelRoleNamedSetMdxGenerator)
    {
        this.viewState = viewState;
        this.modelRoleNamedSetMdxGenerator = modelRoleNamedSetMdxGenerator;
    }

    [PelvazoRoute(null,
        OrganizationRoute = true)]
    public string GetMdx()
    {
        // The resource comes from the view state rather than a parameter, so the action takes no
        // input of its own.
        return modelRoleNamedSetMdxGenerator.GetMdx(viewState.Resource);
    }
}

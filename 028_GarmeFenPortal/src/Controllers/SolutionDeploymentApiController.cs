/*
 * Lets a system administrator trigger solution deployment for a named organization over HTTP POST,
 * with session state disabled. If the organization is found, Deploy makes it the current
 * organization, opens a child DI scope with that organization's module registered, resolves
 * IDeploySolution there and returns its result. An unknown name returns false without an error.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Modules;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;
using Pelvazo.Web.Core.SolutionDeployment;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    [SessionState(System.Web.SessionState.SessionStateBehavior.Disabled)]
    [PelvazoRoute(AllowAnonymous = true)]
    [SystemAdministratorsOnly]
    public class SolutionDeploymentApiController : Controller
    {
        private readonly ILifetimeScope _lifetimeScope;
        private readonly IPersistenceManager _persistenceManager;

        public SolutionDeploymentApiController(ILifetimeScope lifetimeScope, IPersistenceManager persistenceManager)
        {
            _lifetimeScope = lifetimeScope;
            _persistenceManager = persistenceManager;
        }

        [HttpPost]
        public Task<JsonNetResult<bool>> Deploy(string organizationName)
        {
            return _persistenceManager.GetOrganization(organizationName).Maybe()
                .Select(
                    async organization =>
                    {
                        // Both using blocks are disposed in reverse order only after the awaited
                        // deployment completes, so the organization override and the scope cover
                        // the whole deployment.
                        using (Organization.OverrideCurrent(organization))
                        using (var scope = _lifetimeScope.BeginLifetimeScope(c => c.RegisterModule(OrganizationModule.ForOrganization(organization))))
                        {
                            return JsonNetResult.Create(await scope.Resolve<IDeploySolution>().Deploy());
                        }
                    })
                .Or(
                    () => Task.FromResult(JsonNetResult.Create(false))
                );
        }
    }
}

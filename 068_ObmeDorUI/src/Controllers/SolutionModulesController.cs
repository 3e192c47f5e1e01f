/*
 * Lists the licensed solution modules that are flagged for display in solution deployment. Each
 * one is converted through the injected view model factory, and the result is sorted by view model
 * Name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.UI.Models;
using ObmeDor.UI.Solution;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(Pelvazo.Web.Core.Controllers.LockType.Write)]
    [ResourceController]
    [TypeScriptService]
    public class SolutionModulesController : Controller
    {
        private readonly ILicensedSolutionModuleProvider _solutionModuleProvider;
        private readonly SolutionModuleViewModelFactory _solutionModuleViewModelFactory;
        
        public SolutionModulesController(
            ILicensedSolutionModuleProvider solutionModuleProvider,
            SolutionModuleViewModelFactory solutionModuleViewModelFactory)
        {
            _solutionModuleProvider = solutionModuleProvider;
            _solutionModuleViewModelFactory = solutionModuleViewModelFactory;
        }

        public JsonNetResult<IEnumerable<SolutionModuleViewModel>> Modules()
        {
            // Filtering comes before conversion, so the factory is called only for modules that
            // are shown. AsEnumerable only changes the static type from IOrderedEnumerable to the
            // declared IEnumerable.
            return JsonNetResult.Create(
                _solutionModuleProvider.Modules
                    .Where(m => m.ShowInSolutionDeployment)
                    .Select(_solutionModuleViewModelFactory.Create)
                    .OrderBy(m => m.Name)
                    .AsEnumerable());
        }
    }
}

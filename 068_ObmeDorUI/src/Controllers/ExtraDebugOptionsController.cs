/*
 * Lets a system administrator toggle the read-only flag of a whole solution from the resource
 * bound to the controller. The target is the resource itself when it is a folder, or the parent
 * folder when it is a model resource. The flag is flipped from its current value and applied
 * through the read-only solution access. Both results and failures are returned as plain strings
 * in JSON, and failures are also logged as warnings.
 */
using System;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [ViewStateController]
    [Lock(LockType.ReadIfViewState)]
    public class ExtraDebugOptionsController : Controller
    {
        private readonly IReadOnlySolutionAccess readOnlySolutionAccess;
        private readonly Resource resource;
        private readonly Serilog.ILogger log;

        public ExtraDebugOptionsController(IReadOnlySolutionAccess readOnlySolutionAccess, Resource resource, Serilog.ILogger log)
        {
            this.readOnlySolutionAccess = readOnlySolutionAccess;
            this.resource = resource;
            this.log = log;
        }

        [SystemAdministratorsOnly]
        public JsonNetResult<string> ConvertResourceToReadOnly()
        {
            try
            {
                // Run under system security to allow read-only toggling even if the user isn't the owner.
                using (new SystemUserContext())
                {
                    // A model whose parent is not a Folder, or any other kind of resource, leaves
                    // this null.
                    var parentResource = resource as Folder
                                         ?? (resource as ModelResource)?.Parent as Folder;
                    if (parentResource == null)
                    {
                        return JsonNetResult.Create("Must be applied to either a model or a folder");
                    }
                    // E.g. an editable folder gives true, so the solution becomes read-only, and a
                    // second call makes it editable again.
                    var makeReadOnly = !parentResource.Properties.IsReadOnly;
                    readOnlySolutionAccess.ApplyReadOnlyToSolution(parentResource, makeReadOnly);
                    return JsonNetResult.Create(makeReadOnly ? "Solution is now read-only" : "Solution is now editable");
                }
            }
            catch (Exception e)
            {
                log.Warning(e, "Error toggling read-only for solution");
                return JsonNetResult.Create("Error toggling read-only for solution - check logs");
            }
        }
    }
}

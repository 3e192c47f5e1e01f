/*
 * Serves one read action that hands back the injected storage provider's current view model as a
 * JSON result.
 */
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.UI.Controllers.Helper;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(Pelvazo.Web.Core.Controllers.LockType.AlwaysShared)]
    [TypeScriptService]
    public class AllModelsStorageController : Controller
    {
        IAllModelsStorageProvider allModelsStorageProvider;

        public AllModelsStorageController(IAllModelsStorageProvider allModelsStorageProvider)
        {
            this.allModelsStorageProvider = allModelsStorageProvider;
        }

        public JsonNetResult<AllModelsStorageViewModel> Load()
        {
            // Get is called on every request; the controller keeps no copy of its own between
            // calls.
            return JsonNetResult.Create(allModelsStorageProvider.Get());
        }
    }
}
